using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows reputation status and the reputation actions grouped under level headers.
/// </summary>
public class TheActionPanelEarnReputation : TheActionSubPanel {

	public ActionsEarnRepStatusPanel actionsEarnRepStatusPanel;

	public override void MakeServerRequest()
	{
		ServerManager.instance.DoRequest(gameObject, "MUserReputations", "user_rep_actions_unity", null);
	}

	/// <summary>
	/// Handler name must match the MUserReputations user_rep_actions_unity request.
	/// </summary>
	public void MUserReputations_user_rep_actions_unity(JSONObject serverData)
	{
		actionsEarnRepStatusPanel.UpdateDataAndUI(serverData["user_rep_details"]);

		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(ConstructTheTableArrayFromServerData(serverData), gameObject);
	}
	
	public void DoRepActionButtonPushed(string actionID)
	{		
		Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
		parametersDictionary.Add("actions_id", actionID);
		ServerManager.instance.DoRequest(gameObject, "MUserReputations", "take_action_rep", parametersDictionary);
	}
	
	public void MUserReputations_take_action_rep(JSONObject serverData)
	{
		// nothing to do really
	}

	// server sends us 2 arrays - the levels and a dynamic array matching the name of the level (without the _levels suffix)
	// we want to join those into a single linear array
	List<JSONObject> ConstructTheTableArrayFromServerData(JSONObject serverData)
	{
		ArrayList theTableData = new ArrayList();
		// Each level adds one header row followed by the actions stored under that level's
		// rep_identifier key, e.g. two levels with 3 and 2 actions give 7 rows.
		ArrayList levelsArray = GetArrayForKey(serverData, "levels");
		for(int index = 0; index < levelsArray.Count; index++)
		{
			JSONObject currentDict = (JSONObject)levelsArray[index];
			// The server's level object is changed in place here.
			currentDict.AddField("cell_type", "header");	// manually add the cell_type parameter with a value of "header" so that the generic tableview knows which objects to use

			theTableData.Add(currentDict);

			string repKey = GetStringForKey(currentDict, "rep_identifier");
			ArrayList subArray = GetArrayForKey(serverData, repKey);
			theTableData.AddRange(subArray);
		}

		List<JSONObject> serverResponse = new List<JSONObject>();
		// The table view needs a List of JSONObject, while GetArrayForKey returns an ArrayList.
		foreach(JSONObject currentObject in theTableData)	
		{
			serverResponse.Add(currentObject);
		}

		return serverResponse;
	}
}
