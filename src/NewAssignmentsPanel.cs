/*
 * Lists quest assignments under two tabs, pending and finished. The first UpdateServerInfo builds
 * the menu and selects "1", which requests pending quests. Later calls re-request whichever tab is
 * active. Both replies pass through ProcessServerData, which refreshes the panel header and shows
 * either the quest table or a "no assignments" label.
 */
using UnityEngine;
using System;
using System.Collections;

public class NewAssignmentsPanel : GeneralPanel {

	[Header("MainAssignmentsPanel")]
	public GameObject topMenu;
	public GameObject noAssignmentsLabel;
	public GameObject tableRef;

	JSONObject topMenuButtonsList;
	/// <summary>
	/// "-1" means the menu has not been built. ButtonClicked replaces it with "1" or "2".
	/// </summary>
	string activeMenuID = "-1";

	//---------------------------//
	#region GENERAL PANEL METHODS
	override public string GetPanelTitle() {
		return "New Assignments";
	}
	
	override public PanelType GetPanelType() {
		return PanelType.PanelTypeNewAssignments;
	}
	
	/// <summary>
	/// isBackBtn is not read, so a back navigation reloads the same tab as any other refresh.
	/// </summary>
	override public void UpdateServerInfo(bool isBackBtn=false) {
		if (!activeMenuID.Equals("-1")) {
			MakeServerRequestForActiveMenuID();
		} else {
			ConstructTopMenu();
		}
	}
	#endregion
	//---------------------------//
	
	
	//---------------------------//

	void GetPendingAssignments() {
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MQuestsNew,
		                                 "pending");
	}
	
	public void MQuestsNew_pending(JSONObject serverData) {
		ProcessServerData(serverData);
	}

	//---------------------------//
	
	void GetFinishedAssignments() {
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MQuestsNew,
		                                 "finished");
	}
	
	public void MQuestsNew_finished(JSONObject serverData) {
		ProcessServerData(serverData);
	}
	
	
	//---------------------------//
	
	void ProcessServerData(JSONObject serverData) {
		
		UpdatePanel(serverData);
		
		// Both views are hidden first, so only one ends up visible for each reply.
		noAssignmentsLabel.SetActive(false);
		tableRef.SetActive(false);
		
		ArrayList dataArray = GetArrayForKey(serverData, SERVER_RESPONSE_KEYS.kQUESTS);
		
		if (dataArray.Count > 0) {
			tableRef.SetActive(true);
			// The count comes from GetArrayForKey, while the rows handed to the table come from
			// serverData[kQUESTS].list.
			gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData[SERVER_RESPONSE_KEYS.kQUESTS].list,gameObject);
		} else {
			noAssignmentsLabel.SetActive(true);
		}
	}
	
	//---------------------------//
	
	void ConstructTopMenu() {
		JSONObject button1 = new JSONObject(JSONObject.Type.OBJECT);
		button1.AddField("id",SERVER_RESPONSE_KEYS.kONE);
		button1.AddField("title","Pending Assignments");
		
		
		JSONObject button2 = new JSONObject(JSONObject.Type.OBJECT);
		button2.AddField("id",SERVER_RESPONSE_KEYS.kTWO);
		button2.AddField("title","Finished Assignments");
		
		topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
		topMenuButtonsList.Add(button1);
		topMenuButtonsList.Add(button2);
		
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuButtonsList,gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
		topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
		// The literal "1" is passed here, while the menu button ids use kONE;
		// MakeServerRequestForActiveMenuID compares against "1" and "2".
		ButtonClicked("1");
	}
	
	//---------------------------//
	
	public void ButtonClicked(string typeID) {
		if (!activeMenuID.Equals(typeID)) {
			activeMenuID = typeID;
			MakeServerRequestForActiveMenuID();
		}
	}
	
	
	//---------------------------//
	
	void MakeServerRequestForActiveMenuID() {
		// Any other ID sends no request, so the table keeps its last contents.
		if (activeMenuID.Equals("1")) {
			GetPendingAssignments();
		} else if (activeMenuID.Equals("2")) {
			GetFinishedAssignments();
		}
	}
	


}
