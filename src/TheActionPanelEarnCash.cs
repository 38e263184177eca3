/*
 * Loads the cash actions from "MUsers"/"user_actions_unity" and passes the reply's list straight
 * to the child table view, with this object as owner. Pressing an action posts "take_action" with
 * its id, and that reply handler does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheActionPanelEarnCash : TheActionSubPanel {

	public override void MakeServerRequest()
	{
		ServerManager.instance.DoRequest(gameObject, "MUsers", "user_actions_unity", null);
	}

	public void MUsers_user_actions_unity(JSONObject serverData)
	{
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, gameObject);
	}

	public void DoCashActionButtonPushed(string actionID)
	{		
		Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
		parametersDictionary.Add("actions_id", actionID);
		ServerManager.instance.DoRequest(gameObject, "MUsers", "take_action", parametersDictionary);
	}

	public void MUsers_take_action(JSONObject serverData)
	{
		// nothing to do really
	}
}
