/*
 * Gives the loading view its title and type, and an empty server refresh, so showing it sends no
 * request.
 */
using UnityEngine;

public class LoadingViewPanel : GeneralPanel {

    void Start() {

    }

	public override void UpdateServerInfo(bool isBackBtn = false) {
		
	}
	
	public override string GetPanelTitle() {
		
		return "Loading...";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeLoadingView;
	}	
	
}
