/*
 * The Info & Links panel's buttons open external pages, each reading its address by key from
 * UserManager's gameURLS and passing it to Application.OpenURL.
 */
using UnityEngine;

public class HomeViewPanel_InfoLinks : GeneralPanel {
	
    void Start() {

    }
	
    public override void UpdateServerInfo(bool isBackBtn = false) {
		
	}
	
	public override string GetPanelTitle() {
		
		return "Info & Links";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeHomeView_InfoLinks;
	}
	
	public void OpenWebsite() {
		
		// Replace turns escaped slashes back into plain ones, so "a\/b" becomes "a/b" before
		// opening; every link below does the same.
		Application.OpenURL(UserManager.instance.gameURLS["site"].str.Replace("\\/", "/"));
	}
	
	public void OpenFacebookPage() {
		
		Application.OpenURL(UserManager.instance.gameURLS["facebook"].str.Replace("\\/", "/"));
	}
	
	public void OpenTwitter() {
		
		Application.OpenURL(UserManager.instance.gameURLS["twitter"].str.Replace("\\/", "/"));
	}
	
	public void OpenTOS() {
		
		Application.OpenURL(UserManager.instance.gameURLS["tos"].str.Replace("\\/", "/"));
	}
	
	public void OpenPrivacy() {
		
		Application.OpenURL(UserManager.instance.gameURLS["privacy_policy"].str.Replace("\\/", "/"));
	}
	
	public void OpenFAQ() {
		
		Application.OpenURL(UserManager.instance.gameURLS["faq"].str.Replace("\\/", "/"));
	}
	
	public void OpenWiki() {
		
		Application.OpenURL(UserManager.instance.gameURLS["wiki"].str.Replace("\\/", "/"));
	}
}
