/*
 * Requests the hall-of-fame list and fills the child table with the reply's array, showing the
 * empty label when the array has no entries.
 */
using UnityEngine;

public class PVP_Hall_Of_Fame_Panel : GeneralPanel 
{
	public UILabel noCompetitionsLabel;
	private JSONObject serverInfo; 
	
	public override string GetPanelTitle()
	{
		return "PVP Hall Of Fame";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypePVPHallOfFame;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "hall_of_fame", null);
	}
	
	//WebCallback functions
	public void MFightCompetitions_hall_of_fame(JSONObject serverData){
		serverInfo = serverData;
		// If the reply has no list, neither the table nor the empty label is changed.
		if(serverInfo.list != null)
		{
			GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverInfo.list, this.gameObject);
			if(serverInfo.list.Count == 0)
			{
				noCompetitionsLabel.gameObject.SetActive(true);
			}
			else
			{
				noCompetitionsLabel.gameObject.SetActive(false);
			}
		}
	}
}
