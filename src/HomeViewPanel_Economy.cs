/*
 * Gives the Economy panel its title and type, and an empty server refresh, so opening it sends no
 * request.
 */
using UnityEngine;

public class HomeViewPanel_Economy : GeneralPanel {
	
    void Start() {

    }

	public override void UpdateServerInfo(bool isBackBtn = false) {
		
	}
	
	public override string GetPanelTitle() {
		
		return "Economy";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeHomeView_Economy;
	}	
	
}
