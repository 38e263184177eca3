/*
 * Services panel: each refresh requests services details without a loading view, and the reply
 * shows or hides the capo and moderator forum buttons by flags equal to 1. The hospital, police
 * and bank buttons each play their access sound first and then open the matching panel through
 * PanelsManager.
 */
using UnityEngine;

public class HomeViewPanel_Services : GeneralPanel {

	public UIButton moderatorsForumBtn;
	public UIButton capoFotumBtn;

    void Start() {

    }
	
	public override string GetPanelTitle() {
		
		return "Services";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeHomeView_Services;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false) {
		
		ServerManager.instance.DoRequest(gameObject, "MHomeView", "services_details", null, string.Empty, false);
	}
	
	public void MHomeView_services_details(JSONObject serverData) {
		
		// Each flag is checked on its own; any value other than 1 hides its button.
		if(GetIntegerForKey(serverData, "show_capo_forum") == 1) {
    		
			capoFotumBtn.gameObject.SetActive(true);
    	
    } else {
    		
    		capoFotumBtn.gameObject.SetActive(false);
    	}
    	
    if(GetIntegerForKey(serverData, "show_moderator_forum") == 1) {
    		
			moderatorsForumBtn.gameObject.SetActive(true);
    	
    } else {
    		
    		moderatorsForumBtn.gameObject.SetActive(false);
    	}
	}
	
	public void HospitalButtonPushed() {
		
		SoundManager.instance.PlayHospitalAccessSound();
		
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeHospital);
	}
	
	public void PoliceButtonPushed() {
		
		SoundManager.instance.PlayPoliceAccessSound();
		
		PanelsManager.instance.ShowPanel(PanelType.PanelTypePoliceStation);
	}
	
	public void BankButtonPushed() {
		
		SoundManager.instance.PlayBankAccessSound();
		
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeBank);
	}
}
