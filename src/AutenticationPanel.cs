/*
 * Loads the player's authentication settings from the server, fills the email field from the reply
 * and keeps the why_email text for a web-view popup. Save sends new settings, and the reply to it
 * triggers a fresh load, so the panel reloads from the server after each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutenticationPanel : GeneralPanel
{	
	public UIInput emailTextfield;

	/// <summary>
	/// Text from the last settings reply; it stays null until a reply arrives, and WhyEmailPressed
	/// shows whatever it holds at that moment.
	/// </summary>
	string whyEmail;

	// Use this for initialization
	void Start () 
	{
	}

	public override string GetPanelTitle()
	{
		return "Authentication Settings";
	}

	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeAuthentication;
	}

	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		ServerManager.instance.DoRequest(gameObject, "MUsers", "get_authentication_settings");
	}

	public void MUsers_get_authentication_settings(JSONObject serverData)
	{
		UpdatePanel(serverData);

		whyEmail = GetStringForKey(serverData, "why_email");
		// An empty email in the reply leaves whatever the field already holds.
		if (!IsNullOrEmpty(GetStringForKey(serverData, "Email")))
		{
			emailTextfield.value = GetStringForKey(serverData, "Email");
		}

	}

	public void WhyEmailPressed()
	{
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, whyEmail, "default", "OK", "Cancel", "Result");
	}

	public void Save(string email, string password, bool enable, bool askLunch)
	{
		// An empty password goes out as an empty string instead of passing through Md5Sum; both
		// bool flags go out as "1" for true and "0" for false.
		string kindOfMd5 = string.Empty;

		if (!IsNullOrEmpty(password))
		{
			kindOfMd5 = Md5Sum(password);
		}

		Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("email", email);
        parameters.Add("password", kindOfMd5);
        parameters.Add("auth_opt_in", (enable == false) ? ("0") : ("1"));
		parameters.Add("ask_for_pass", (askLunch == false) ? ("0") : ("1"));

		ServerManager.instance.DoRequest(gameObject, "MUsers", "change_security_settings", parameters);
	}

	public void MUsers_change_security_settings(JSONObject serverData)
	{
		UpdateServerInfo();
	}
}
