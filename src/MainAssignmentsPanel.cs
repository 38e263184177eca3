/*
 * Lists the player's quests under a two-button top menu: id "1" requests pending quests and id "2"
 * requests finished ones. Both replies go through ProcessServerData, which shows the table filled
 * from "quests" or, when the list is empty, the no-assignments label. activeMenuID remembers the
 * selection, so later calls to UpdateServerInfo re-request that tab instead of rebuilding the
 * menu.
 */
using UnityEngine;
using System.Collections;

public class MainAssignmentsPanel : GeneralPanel {

	[Header("MainAssignmentsPanel")]
    public GameObject topMenu;
    public GameObject noAssignmentsLabel;
    public GameObject tableRef;

	JSONObject topMenuButtonsList;

	/// <summary>
	/// "-1" marks that the menu has not been built yet; UpdateServerInfo checks for it.
	/// </summary>
	string activeMenuID = "-1";

	public override string GetPanelTitle()
	{
		return "Main Assignments";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeMainAssignments;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		if (!activeMenuID.Equals("-1")) // second time
		{
			MakeServerRequestForActiveMenuID();
		}
		else // first time
		{
			ConstructTopMenu();
		}
	}

	//
	// Pending Requests - server code
	//
	void GetPendingAssignments()
	{		
		ServerManager.instance.DoRequest(gameObject, "MQuests", "pending");
	}
	
	public void MQuests_pending(JSONObject serverData)
	{
		ProcessServerData(serverData);
	}
	
	//
	// Finished Requests - server code
	//	
	void GetFinishedAssignments()
	{		
		ServerManager.instance.DoRequest(gameObject, "MQuests", "finished");
	}
	
	public void MQuests_finished(JSONObject serverData)
	{
		ProcessServerData(serverData);
	}

	//
	// common to both responses
	//
	void ProcessServerData(JSONObject serverData)
	{	
		UpdatePanel(serverData);

		// Both views are hidden first so that exactly one is re-shown below.
		noAssignmentsLabel.SetActive(false);
		tableRef.SetActive(false);
		
		ArrayList tmpArray = GetArrayForKey(serverData, "quests");
		if (tmpArray.Count > 0)
		{
			tableRef.SetActive(true);
			gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData["quests"].list, gameObject);
		}
		else
		{
			noAssignmentsLabel.SetActive(true);
		}
	}
	
	void ConstructTopMenu()
	{
		JSONObject objectsMenuButtonFirst = new JSONObject(JSONObject.Type.OBJECT);
		objectsMenuButtonFirst.AddField("id", "1");
		objectsMenuButtonFirst.AddField("title", "Pending Assignments");
		
		JSONObject objectsMenuButtonSecond = new JSONObject(JSONObject.Type.OBJECT);
		objectsMenuButtonSecond.AddField("id", "2");
		objectsMenuButtonSecond.AddField("title", "Finished Assignments");
		
		topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
		topMenuButtonsList.Add(objectsMenuButtonFirst);
		topMenuButtonsList.Add(objectsMenuButtonSecond);
		
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuButtonsList, gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
		topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);

		// If the menu click above already reached ButtonClicked with "1", this call finds the id
		// unchanged and sends no second request.
		ButtonClicked("1");
	}
	
	public void ButtonClicked(string typeID)
	{
		// Clicking the tab that is already active sends no request.
		if(!activeMenuID.Equals(typeID))		
		{
			activeMenuID = typeID;	
			MakeServerRequestForActiveMenuID();
		}
	}
	
	void MakeServerRequestForActiveMenuID()
	{
		if (activeMenuID.Equals("1")) // pending assignments
		{
			GetPendingAssignments();
		}
		else if (activeMenuID.Equals("2")) // finished assignments
		{
			GetFinishedAssignments();
		}
	}
}
