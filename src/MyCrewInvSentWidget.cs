/*
 * Lists the invitations this crew has sent, following the received-invitations flow with the
 * invite flags swapped. A refresh clears tableDataList and requests crew invites with invite "1".
 * That handler appends the player section and then requests cartel invites with invite "0", whose
 * handler appends the cartel section and redraws. Only cancel actions exist here; each goes
 * through the panel manager check, and its response reloads the whole list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCrewInvSentWidget : GeneralScript 
{
	
	[Header ("MyCartelInvitationsSentWidget")]
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;
	public UISlider tableVerticalSlider;

	private GameObject	delegateReference;

	private List<JSONObject> playersTableDataList;
	private List<JSONObject> cartelsTableDataList;

	/// <summary>
	/// Built across two response handlers in order: a header row (cell_type 0) and the player rows,
	/// then a header row and the cartel rows.
	/// </summary>
	private List<JSONObject> tableDataList;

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
		if (tableDataList != null) {
			// Must be emptied before the chained requests start, or every refresh would add a
			// second copy of each section.
			tableDataList.Clear (); 
		} else {
			tableDataList = new List<JSONObject> ();
		}

		GetPlayersInvitationsData ();
	}

	private void GetPlayersInvitationsData ()
	{
		var serverRequestDict = new Dictionary <string, string> ();
		serverRequestDict.Add ("crew_id", UserManager.instance.crewID);
		serverRequestDict.Add ("invite", "1");
		ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "list_crew_invites_request", serverRequestDict);
	}
	
	public void MCrew_Unity_list_crew_invites_request (JSONObject serverData)
	{

		var tmpDataResult = serverData.ToString ();
		// A JSON null body becomes an empty list, which leaves out the player header row entirely.
		if (tmpDataResult.Equals ("null")) {
			playersTableDataList = new List<JSONObject> ();
		} else {
			// Keep only data for invitations sent to player
			playersTableDataList = GetListFromListForKeyValue (serverData.list, "invite", "1");
		}

		if (playersTableDataList.Count > 0) {
			// Header cell to specify the section
			var headerCell = new JSONObject (JSONObject.Type.OBJECT);
			var cellType = 0;
			headerCell.AddField ("cell_type", cellType.ToString ());
			headerCell.AddField ("title", "Players - requests sent");
			tableDataList.Add (headerCell);
			
			// Each server object gets the player cell type tag added in place before it joins the
			// table list.
			for (int i=0; i<playersTableDataList.Count; i++) {
				var tmpDict = playersTableDataList[i];
				cellType = (int)RequestCellType.ReqCellTypePlayer;
				tmpDict.AddField ("cell_type", cellType.ToString ());
				tableDataList.Add (tmpDict);
			}
		}

		// Cartel data is requested only from here, so no cartel rows are added before the player
		// rows.
		GetCartelsInvitationsData ();
	}

	private void GetCartelsInvitationsData ()
	{
		var serverRequestDict = new Dictionary <string, string> ();
		serverRequestDict.Add ("crew_id", UserManager.instance.crewID);
		// Uses invite "0" for cartels, the reverse of the player request; the response filter
		// below uses the same value.
		serverRequestDict.Add ("invite", "0");
		ServerManager.instance.DoRequest (
			gameObject, 
			"MCartel_Unity", 
			"list_crew_invites_request", 
			serverRequestDict);
	}

	public void MCartel_Unity_list_crew_invites_request (JSONObject serverData)
	{
		
		var tmpDataResult = serverData.ToString ();
		if (tmpDataResult.Equals ("null")) {
			cartelsTableDataList = new List<JSONObject> ();
		} else {
			// Keep only data for invitations sent to cartel
			cartelsTableDataList = GetListFromListForKeyValue (serverData.list, "invite", "0");
		}

		if (cartelsTableDataList.Count > 0) {
			// Header cell to specify the section
			var headerCell = new JSONObject (JSONObject.Type.OBJECT);
			var cellType = 0;
			headerCell.AddField ("cell_type", cellType.ToString ());
			headerCell.AddField ("title", "Cartels - invitations sent");
			tableDataList.Add (headerCell);
			
			for (int i=0; i<cartelsTableDataList.Count; i++) {
				var tmpDict = cartelsTableDataList[i];
				cellType = (int)RequestCellType.ReqCellTypeCartel;
				tmpDict.AddField ("cell_type", cellType.ToString ());
				tableDataList.Add (tmpDict);
			}
		}

		// The UI is updated once, after the second response.
		UpdateUIForAvailableData ();
	}

	/// <summary>
	/// Sends the cancel only when the panel manager's check returns false; when it returns true,
	/// the click is dropped.
	/// </summary>
	private void DoCancelPlayerInvitations (Dictionary<string, string> serverRequestDict)
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "final_invites_request_crew_cw", serverRequestDict);
		}
	}

	public void MCrew_Unity_final_invites_request_crew_cw (JSONObject serverData)
	{
		// Ignores the response and reloads both sections from the server.
		RefreshData ();
	}

	private void DoCancelCartelInvitations (Dictionary<string, string> serverRequestDict)
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCartel_Unity", "final_invites_request_cartel_cw", serverRequestDict);
		}
	}

	public void MCartel_Unity_final_invites_request_cartel_cw (JSONObject serverData)
	{
		RefreshData ();
	}

	private void UpdateUIForAvailableData()
	{
		// Update UI with received new data
		if (tableDataList.Count > 0) {
			tableGO.SetActive (true);
			noDataFoundLabelGO.SetActive (false);
			tableGO.GetComponent<GeneralTableView> ().TableView_UpdatTableWithOwnerRef (tableDataList, gameObject);
			// The slider is reset to 0 on every redraw.
			tableVerticalSlider.value = 0.0f;
		} else {
			tableGO.SetActive (false);
			noDataFoundLabelGO.SetActive (true);
		}
	}

	// MARK: - Buttons Handling
	public void CancelPlayerRequestSelected (string requestID)
	{
		var serverRequestDict = new Dictionary<string, string> ();
		serverRequestDict.Add ("crew_invites_req_id", requestID);
		// A cancel is sent as accepted "0" on the same final-invite request that the
		// received-invitations widget uses for accepting.
		serverRequestDict.Add ("accepted", "0");
		DoCancelPlayerInvitations (serverRequestDict);
	}

	public void CancelCartelRequestSelected (string requestID)
	{
		var serverRequestDict = new Dictionary<string, string> ();
		// Cartel invitations are keyed by cartel_invites_req_id and sent to MCartel_Unity.
		serverRequestDict.Add ("cartel_invites_req_id", requestID);
		serverRequestDict.Add ("accepted", "0");
		DoCancelCartelInvitations (serverRequestDict);
	}
}
