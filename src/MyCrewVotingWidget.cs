/*
 * Shows the crew vote list and lets the player vote. A refresh requests list_crew_votes with no
 * parameters, and the response fills the table or shows the no-data label. A vote sends
 * change_capo_vote and then reloads the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCrewVotingWidget : GeneralWidget 
{
	
	[Header ("MyCrewVotingWidget")]
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;
	public UISlider tableVerticalSlider;
	
	private GameObject	delegateReference;

	// MARK: - Widget Handling

	public void RefreshData()
	{
		GetDataFromServer ();
	}
	
	public void SetDelegateRef(GameObject newDelegateRef)
	{
		delegateReference = newDelegateRef;
	}
	
	private void GetDataFromServer()
	{
		// No crew ID is passed, unlike the other crew list requests.
		ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "list_crew_votes");
	}
	
	public void MCrew_Unity_list_crew_votes (JSONObject serverData)
	{
		var dataArray = new List<JSONObject> ();
		
		var tmpDataResult = serverData.ToString ();
		// A JSON null body leaves the list empty and shows the no-data label.
		if (!tmpDataResult.Equals ("null")) {
			dataArray = serverData.list;
		}
		
		// Update UI with received new data
		if (dataArray.Count > 0) {
			tableGO.SetActive (true);
			noDataFoundLabelGO.SetActive (false);
			gameObject.GetComponentInChildren<GeneralTableView> ().TableView_UpdatTableWithOwnerRef (dataArray, gameObject);
			tableVerticalSlider.value = 0.0f;
		} else {
			tableGO.SetActive (false);
			noDataFoundLabelGO.SetActive (true);
		}
	}

	/// <summary>
	/// The vote is sent only when the panel manager's check for the crew panel returns false.
	/// </summary>
	private void DoVotePlayer (Dictionary<string, string> serverRequestDict)
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "change_capo_vote", serverRequestDict);
		}
	}

	public void MCrew_Unity_change_capo_vote (JSONObject serverData)
	{
		// Ignores the response body and requests the vote list again.
		RefreshData ();
	}

	// MARK: - Buttons Handling

	public void VoteForPlayerSelected (string selectedPlayerID)
	{
		// Send vote request for selected player
		var serverRequestDict = new Dictionary<string, string> ();
		serverRequestDict.Add ("voted_users_id", selectedPlayerID);
		DoVotePlayer (serverRequestDict);
	}
}
