/*
 * Loads the jail action list from "MUsers"/"user_jail_actions_unity" and hands the reply's raw
 * list to the child table view, with this object as owner. A button press posts
 * "jail_take_actions" with the action id, and that reply handler does nothing, so the list is not
 * reloaded by it.
 */
using UnityEngine;
using System.Collections.Generic;

public class JailActionsPanelEarnCash : TheActionSubPanel {
	
	public override void MakeServerRequest()
	{
		ServerManager.instance.DoRequest(gameObject, "MUsers", "user_jail_actions_unity", null);
	}
	
	public void MUsers_user_jail_actions_unity(JSONObject serverData)
	{
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, gameObject);
	}
	
	public void DoJailActionButtonPushed(string actionID)
	{		
		Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
		parametersDictionary.Add("actions_id", actionID);
		ServerManager.instance.DoRequest(gameObject, "MUsers", "jail_take_actions", parametersDictionary);
	}

	public void MUsers_jail_take_actions(JSONObject serverData)
	{
		// nothing to do really
	}
}
