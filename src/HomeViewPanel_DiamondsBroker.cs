/*
 * A store panel that, on each refresh, requests store details without a loading view and shows the
 * win-diamonds button only when the reply's show_win_diamonds equals 1.
 */
using UnityEngine;

public class HomeViewPanel_DiamondsBroker : GeneralPanel {

	public UIButton winDiamondsBtn;

    void Start() {

    }

	public override string GetPanelTitle() {
		
		return "Store";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeHomeView_Store;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false) {
		
		ServerManager.instance.DoRequest(gameObject, "MStoreDiamonds", "store_details", null, string.Empty, false);
	}
	
	public void MStoreDiamonds_store_details(JSONObject serverData) {
		
		// Any other value hides the button.
		if(GetIntegerForKey(serverData, "show_win_diamonds") == 1) {
    		
			winDiamondsBtn.gameObject.SetActive(true);
    	
    } else {
    		
    		winDiamondsBtn.gameObject.SetActive(false);
    	}	
	}
}
