/*
 * Hosts the "My Cartel" forming screen as a top menu with three tabs, each tied to a subpanel
 * widget by string ID. On the first show it builds the menu and selects tab zero. Selecting a tab
 * stores its ID and calls UpdateServerInfo("0"), which shows the matching widget and hides the
 * rest, and asks the shown widget to reload. Calling with "1" first asks UserManager for fresh
 * user info, and the panel redraws only when UserInfoUpdated comes back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FormCartel : GeneralPanel, IUserManager {

	[Header("FormCartel")]
	public GameObject topMenu;
	public List<SubpanelObject> subpanesGOList;	

	[Serializable]
	public class SubpanelObject {
		public GameObject subpanelWidgetGO;
		public string subpanelID;
		
		public void ShowHideSubpanelForActiveID(string activeSubpanelID, bool withReloadData, GameObject delegateRef) {
			if (subpanelID.Equals(activeSubpanelID)) {
				subpanelWidgetGO.SetActive(true);
				if (withReloadData) {
					RefreshSubpanelData(delegateRef);
				}
			} else {
				subpanelWidgetGO.SetActive(false);
			}
		}
		
		public bool IsThisTheSubpanelID(string compareID) {
			if (subpanelID.Equals(compareID))
				return true;
			else {
				return false;
			}
		}

		
		public void RefreshSubpanelData(GameObject delegateRef) {
			// Both messages use DontRequireReceiver, so a widget without these methods is skipped
			// silently. RefreshData is sent before the delegate is set, so the reload starts while
			// the widget still holds its previous delegate.
			subpanelWidgetGO.SendMessage("RefreshData",SendMessageOptions.DontRequireReceiver);
			subpanelWidgetGO.SendMessage(GENERAL_SCRIPTS_FUNCTIONS_NAMES.kSetDelegateRef,delegateRef,SendMessageOptions.DontRequireReceiver);
		}
	}

	
	JSONObject topMenuButtonsList;
	/// <summary>
	/// Starts at "-1". ButtonClicked replaces it with the ID of the chosen tab.
	/// </summary>
	string activeMenuID = "-1";

	
	//---------------------------//
	#region GENERAL PANEL METHODS
	override public string GetPanelTitle() {
		return "My Cartel";
	}
	
	override public PanelType GetPanelType() {
		return PanelType.PanelTypeFormCartel;
	}
	
	override public void UpdateServerInfo(string withRefreshUserInfo="0") {
		// FIRST REFRESH USER INFORMATION
		if (withRefreshUserInfo.Equals("1")) {
			UserManager.instance.registerDelegate(this);
			UserManager.instance.UpdateUserBasicInfo();

			// When the active tab parses to a number above zero, the panel returns to tab zero
			// while user info reloads.
			if (StringToInt(activeMenuID)>0) {
				activeMenuID="0";
				topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
			}
			
		}
		
		// With "1", neither branch runs. Showing the subpanel waits for UserInfoUpdated to call
		// back with "0".
		if (!activeMenuID.Equals(GENERAL_CONSTANTS.kNumNeg1) && !withRefreshUserInfo.Equals("1")) {
			ShowSubpanelWithID(activeMenuID, true);
		} else if (!withRefreshUserInfo.Equals("1")) {
			ConstructTopMenu();
		}
	}
	#endregion

	//---------------------------//
	#region INTERFACE
	public void UserInfoUpdated(JSONObject userData) {
		// Updates that arrive while another panel is active are ignored.
		if(PanelsManager.instance.GetActivePanelObject()==gameObject) {
			UpdateServerInfo("0");
		}
	}

	#endregion
	
	
	//---------------------------//
	
	void ConstructTopMenu() {
		JSONObject button1 = new JSONObject(JSONObject.Type.OBJECT);
		button1.AddField("id",SERVER_RESPONSE_KEYS.kZERO);
		button1.AddField("title","Form cartel");

		JSONObject button1b = new JSONObject(JSONObject.Type.OBJECT);
		button1b.AddField("id",SERVER_RESPONSE_KEYS.kONE);
		button1b.AddField("title","Invitation Sent");
		
		JSONObject button1c = new JSONObject(JSONObject.Type.OBJECT);
		button1c.AddField("id",SERVER_RESPONSE_KEYS.kTWO);
		button1c.AddField("title","Invitation Received");
		
		topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
		topMenuButtonsList.Add(button1);
		topMenuButtonsList.Add(button1b);
		topMenuButtonsList.Add(button1c);
		
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuButtonsList,gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
		topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
		// At this point activeMenuID still holds the kNumNeg1 value, so this call differs from it
		// and runs UpdateServerInfo("0"), which shows and reloads subpanel kZERO.
		ButtonClicked(SERVER_RESPONSE_KEYS.kZERO);
	}
	
	//---------------------------//
	
	public void ButtonClicked(string typeID) {
		// Clicking the tab that is already active reloads nothing.
		if (!activeMenuID.Equals(typeID)) {
			activeMenuID = typeID;
			UpdateServerInfo("0");
		}
	}
	
	//---------------------------//
	
	void ShowSubpanelWithID(string newSubPanelID, bool withReloadData) {
		// Every entry is visited: the matching ones are shown, and all others are hidden.
		for(int i=0; i<subpanesGOList.Count; ++i) {
			SubpanelObject subpanelObj = subpanesGOList[i];
			subpanelObj.ShowHideSubpanelForActiveID(newSubPanelID,withReloadData,gameObject);
		}
	}

}
