/*
 * Runs the account authentication screen: it sends a forgotten-password request for an entered
 * email, or a password check, and reacts to the server replies. Each reply handler is named after
 * the server class and command it answers. A successful password check asks UserManager to reload
 * the user's basic info.
 */
using UnityEngine;
using System.Collections.Generic;

public class AuthenticateAccountPanel : GeneralPanel {

	//---------------------------//
	public override void UpdateServerInfo (bool isBackBtn = false) {
	}

	override public string GetPanelTitle() {
		return "Authenticate";
	}
	
	override public PanelType GetPanelType() {
		return PanelType.PanelTypeAuthenticationAccount;
	}
	
	//---------------------------//
	
	public void MUsers_retrieve_password_for_transfer(JSONObject serverData) {
		
	}
	
	// AUTHENTICATE ONES
	public void MUsers_check_password(JSONObject serverData) {

		// Only the exact kYes value triggers the refresh; any other reply leaves user info
		// untouched and shows nothing.
		string isOk = GetStringForKey(serverData,SERVER_RESPONSE_KEYS.kOK);
		// if correct password refresh user info
		if (isOk == SERVER_RESPONSE_KEYS.kYes) {
			UserManager.instance.UpdateUserBasicInfo();
		}
	}
	
	//---------------------------//
	
	public void ForgotPasswordButtonPushed(string email) {
		if (email.Length > 3) {
			Dictionary<string,string> dict = new Dictionary<string,string>();
			dict.Add(SERVER_CLASS_HEADER_FIELDS.kEMAIL,email);
			ServerManager.instance.DoRequest(gameObject,
			                                 SERVER_CLASS_LIST.kClass_MUsers,
			                                 "retrieve_password_for_transfer",
			                                 dict,
			                                 string.Empty
			                                 ,true);
		} else {
			JSONObject objData = new JSONObject(JSONObject.Type.OBJECT);
			objData.AddField("title","Alert");
			objData.AddField("body","Please enter a valid email!");
			
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimpleWithTitle,objData,"default");
		}
	}
	
	public void SubmitButtonPushed(string email, string password) {
		
		// The email only decides whether the request goes out. The request carries the ID from
		// GetUniqID and the MD5 of the password, not the email.
		if (email.Length > 3) {
			Dictionary<string,string> dict = new Dictionary<string,string>();
			dict.Add("uniqID",GetUniqID());
			dict.Add("password",Md5Sum(password));
			ServerManager.instance.DoRequest(gameObject,
			                                 SERVER_CLASS_LIST.kClass_MUsers,
			                                 "check_password",
			                                 dict,
			                                 string.Empty
			                                 ,true);
		} else {
			JSONObject objData = new JSONObject(JSONObject.Type.OBJECT);
			objData.AddField("title","Alert");
			objData.AddField("body","Please enter a valid email!");
			
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimpleWithTitle,objData,"default");
		}
	}

}
