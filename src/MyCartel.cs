/*
 * Hosts the member's cartel screen: a top menu whose tabs map by string ID to subpanel widgets.
 * The tab list depends on the user's level and invite right, and it is rebuilt only when its
 * serialized form changes. ButtonClicked is the single entry for tab changes. It is skipped when
 * PanelsManager says the view should change, treats the Forum tab as a jump to another panel, and
 * otherwise reloads the chosen subpanel through UpdateServerInfo("0"). Passing "1" to
 * UpdateServerInfo defers drawing until UserManager calls UserInfoUpdated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MyCartel : GeneralPanel, IUserManager {

	[Header("MyCartel")]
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
			// Unlike FormCartel, these messages use the default option, so Unity logs an error
			// when the widget has no RefreshData or SetDelegateRef receiver.
			subpanelWidgetGO.SendMessage("RefreshData");
			subpanelWidgetGO.SendMessage("SetDelegateRef",delegateRef);
		}
	}

	
	JSONObject topMenuButtonsList;
	string activeMenuID = "-1";

	//---------------------------//
	#region GENERAL PANEL METHODS
	override public string GetPanelTitle() {
		return "My Cartel";
	}
	
	override public PanelType GetPanelType() {
		return PanelType.PanelTypeMyCartel;
	}
	
	override public void UpdateServerInfo(string withRefreshUserInfo="0") {
		// FIRST REFRESH USER INFORMATION
		if (withRefreshUserInfo.Equals("1")) {
			UserManager.instance.registerDelegate(this);
			UserManager.instance.UpdateUserBasicInfo();
		}
		
		// After the subpanel is shown, ConstructTopMenu runs again. If the allowed tabs changed,
		// for example after a user-info reload, it rebuilds the menu and selects tab zero.
		if (!activeMenuID.Equals(GENERAL_CONSTANTS.kNumNeg1) && !withRefreshUserInfo.Equals("1")) {
			ShowSubpanelWithID(activeMenuID, true);
			ConstructTopMenu();
		} else if(!withRefreshUserInfo.Equals("1")) {
			ConstructTopMenu();
		}
	}
	#endregion

	//---------------------------//
	#region INTERFACE
	public void UserInfoUpdated(JSONObject userData) {
		if(PanelsManager.instance.GetActivePanelObject()==gameObject) {
			UpdateServerInfo("0");
		}
	}
	
	#endregion
	
	
	//---------------------------//
	#region TOP MENU
	void ConstructTopMenu() {
		JSONObject inputData = TopMenuActiveButtonList();

		// only update top menu if last it wasn't the same or as fresh start
		if (topMenuButtonsList==null || !topMenuButtonsList.ToString().Equals(inputData.ToString())) {
			topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(inputData,gameObject);
			topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
			topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
			ButtonClicked(SERVER_RESPONSE_KEYS.kZERO);
		}

		// The copy is stored only after the block. On a fresh start, the nested ButtonClicked →
		// UpdateServerInfo → ConstructTopMenu still sees null and rebuilds once more. The repeated
		// ButtonClicked then sees the same ID and stops.
		topMenuButtonsList = inputData.Copy();
	}

	public JSONObject TopMenuActiveButtonList() {
		JSONObject topMenuButtonsList;
		
		topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);

		JSONObject button1 = new JSONObject(JSONObject.Type.OBJECT);
		button1.AddField("id","0");
		button1.AddField("title","My Cartel");
		topMenuButtonsList.Add(button1);
		
		JSONObject button2 = new JSONObject(JSONObject.Type.OBJECT);
		button2.AddField("id","1");
		button2.AddField("title","Crew List");
		topMenuButtonsList.Add(button2);
		
		JSONObject button3 = new JSONObject(JSONObject.Type.OBJECT);
		button3.AddField("id","2");
		button3.AddField("title","Cartel Bank");
		topMenuButtonsList.Add(button3);
		
		JSONObject button4 = new JSONObject(JSONObject.Type.OBJECT);
		button4.AddField("id","3");
		button4.AddField("title","Forum");
		topMenuButtonsList.Add(button4);
		
		JSONObject button5 = new JSONObject(JSONObject.Type.OBJECT);
		button5.AddField("id","4");
		button5.AddField("title","Voting");
		topMenuButtonsList.Add(button5);
		
		// only show if can invite
		if ( UserManager.instance.playerLevel >= 3 || UserManager.instance.crewCanInvite) {
			JSONObject button6 = new JSONObject(JSONObject.Type.OBJECT);
			button6.AddField("id","5");
			button6.AddField("title","Requests Sent");
			topMenuButtonsList.Add(button6);
			
			JSONObject button7 = new JSONObject(JSONObject.Type.OBJECT);
			button7.AddField("id","6");
			button7.AddField("title","Requests Received");
			topMenuButtonsList.Add(button7);
		}
		
		return topMenuButtonsList;
	}
	
	
	
	//---------------------------//
	
	public void ButtonClicked(string typeID) {
		// SHOULD CHANGE VIEW
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel)) {
			// ONLY UPDATE IF NEW
			if (!activeMenuID.Equals(typeID)) {
				activeMenuID = typeID;

				// Forum has no subpanel here. The menu returns to tab "0", that subpanel shows
				// without reload, and the Forum panel opens. activeMenuID ends as "0", not "3".
				if (activeMenuID.Equals("3")) {
					activeMenuID = "0";
					topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
					ShowSubpanelWithID(activeMenuID, false);
					topMenu.GetComponent<GeneralTopMenu>().ResetPositionToDefault();
					PanelsManager.instance.ShowPanel(PanelType.PanelTypeForum,"2",true);
				} else {
					if (activeMenuID.Equals("2")) {
						SoundManager.instance.PlayBankAccessSound();
					}
					UpdateServerInfo("0");
				}
			}
		}
	}
	#endregion
	//---------------------------//
	
	void ShowSubpanelWithID(string newSubPanelID, bool withReloadData) {
		for(int i=0; i<subpanesGOList.Count; ++i) {
			SubpanelObject subpanelObj = subpanesGOList[i];
			subpanelObj.ShowHideSubpanelForActiveID(newSubPanelID,withReloadData,gameObject);
		}
	}

}
