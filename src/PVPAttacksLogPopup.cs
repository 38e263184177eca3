/*
 * Requests one competition group's fight log from the "MFightCompetitions" handler when opened.
 * When the reply arrives in MFightCompetitions_fights_log, it fills the child table view and shows
 * emptyLabel if there are no entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPAttacksLogPopup : GeneralPopup
{
	public UILabel emptyLabel;

	public override PopupType GetPopupType()
	{
		return(PopupType.PopupPVPAttacksLog);
	}

	public override void UpdatePopup(JSONObject data)
	{
		Dictionary<string, string> serverDict = new Dictionary<string, string>();

		// The incoming keys "competitionID" and "groupNo" are sent under the server's parameter
		// names "competition_id" and "group_no".
		serverDict.Add("competition_id", GetStringForKey(data, "competitionID"));
		serverDict.Add("group_no", GetStringForKey(data, "groupNo"));

		ServerManager.instance.DoRequest(gameObject, "MFightCompetitions", "fights_log", serverDict);
	}

	/// <summary>
	/// A null or empty list shows the empty label, but the list is still passed to the table view
	/// either way.
	/// </summary>
	public void MFightCompetitions_fights_log(JSONObject serverData)
	{
		if(serverData.list == null || serverData.list.Count == 0)
		{
			emptyLabel.gameObject.SetActive(true);
		}
		else
		{
			emptyLabel.gameObject.SetActive(false);
		}
		
		GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, gameObject);
	}
}
