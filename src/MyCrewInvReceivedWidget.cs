/*
 * Lists the invitations this crew has received, in two sections built from two chained server
 * requests. A refresh clears tableDataList and asks MCrew_Unity for crew invites with invite "0".
 * That response handler appends a player section and only then asks MCartel_Unity with invite "1",
 * whose handler appends the cartel section and redraws the table. Accept and cancel buttons send a
 * final-invite request guarded by the panel manager check, and each response reloads both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCrewInvReceivedWidget : GeneralScript
{

	[Header ("MyCrewInvReceivedWidget")]
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;
	public UISlider tableVerticalSlider;

	private GameObject	delegateReference;

	private List<JSONObject> playersTableDataList;
	private List<JSONObject> cartelsTableDataList;

	/// <summary>
	/// Shared by both response handlers, each of which appends a header row with cell_type 0 and
	/// then its own rows, so the player section always comes before the cartel section.
	/// </summary>
	private List<JSONObject> tableDataList;

	// MARK: - Widget Handling

	public void RefreshData ()
	{
		GetDataFromServer ();
	}

	public void SetDelegateRef (GameObject newDelegateRef)
	{
		delegateReference = newDelegateRef;
	}

	private void GetDataFromServer ()
	{
		// Emptied before the first request so that a reload does not append the new sections after
		// the old rows.
		if (tableDataList != null) {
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
		serverRequestDict.Add ("invite", "0");
		ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "list_crew_invites_request", serverRequestDict);
	}

	public void MCrew_Unity_list_crew_invites_request (JSONObject serverData)
	{
		var tmpDataResult = serverData.ToString ();
		// A JSON null response means no invitations, and the empty list gives the Count check
		// below something to read.
		if (tmpDataResult.Equals ("null")) {
			playersTableDataList = new List<JSONObject> ();
		} else {
			// Filters the returned list on invite equal to "0", the same value sent in the
			// request.
			playersTableDataList = GetListFromListForKeyValue (serverData.list, "invite", "0");
		}

		if (playersTableDataList.Count > 0) {
			// Header cell to specify the section
			var headerCell = new JSONObject (JSONObject.Type.OBJECT);
			var cellType = 0;
			headerCell.AddField ("cell_type", cellType.ToString ());
			headerCell.AddField ("title", "Players - requests received");
			tableDataList.Add (headerCell);

			for (int i = 0; i < playersTableDataList.Count; i++) {
				var tmpDict = playersTableDataList [i];
				cellType = (int)RequestCellType.ReqCellTypePlayer; // Player - Invitation cell
				// The tag is written onto the server's own objects, and its number is what
				// separates invitation rows from the type 0 header rows.
				tmpDict.AddField ("cell_type", cellType.ToString ());
				tableDataList.Add (tmpDict);
			}
		}

		GetCartelsInvitationsData ();
	}

	private void GetCartelsInvitationsData ()
	{
		var serverRequestDict = new Dictionary <string, string> ();
		serverRequestDict.Add ("crew_id", UserManager.instance.crewID);
		serverRequestDict.Add ("invite", "1");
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
			cartelsTableDataList = GetListFromListForKeyValue (serverData.list, "invite", "1");
		}

		if (cartelsTableDataList.Count > 0) {
			// Header cell to specify the section
			var headerCell = new JSONObject (JSONObject.Type.OBJECT);
			var cellType = 0;
			headerCell.AddField ("cell_type", cellType.ToString ());
			headerCell.AddField ("title", "Cartels - invitations received");
			tableDataList.Add (headerCell);

			for (int i = 0; i < cartelsTableDataList.Count; i++) {
				var tmpDict = cartelsTableDataList [i];
				cellType = (int)RequestCellType.ReqCellTypeCartel; // Cartel - Invitation cell
				tmpDict.AddField ("cell_type", cellType.ToString ());
				tableDataList.Add (tmpDict);
			}
		}

		// The table is redrawn only here, once both sections are in tableDataList.
		UpdateUIForAvailableData ();
	}

	/// <summary>
	/// Sends the request only when the panel manager's check for the crew panel returns false;
	/// otherwise the click sends nothing.
	/// </summary>
	private void DoCancelAcceptPlayerInvitations (Dictionary<string, string> serverRequestDict)
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "final_invites_request_crew_cw", serverRequestDict);
		}
	}

	/// <summary>
	/// The response body is ignored, and RefreshData rebuilds both sections from fresh list
	/// requests.
	/// </summary>
	public void MCrew_Unity_final_invites_request_crew_cw (JSONObject serverData)
	{
		RefreshData ();
	}

	private void DoCancelAcceptCartelInvitations (Dictionary<string, string> serverRequestDict)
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

	private void UpdateUIForAvailableData ()
	{
		// Update UI with received new data
		if (tableDataList.Count > 0) {
			tableGO.SetActive (true);
			noDataFoundLabelGO.SetActive (false);
			tableGO.GetComponent<GeneralTableView> ().TableView_UpdatTableWithOwnerRef (tableDataList, gameObject);
			// Resets the scroll slider to 0 each time new rows are shown.
			tableVerticalSlider.value = 0.0f;
		} else {
			tableGO.SetActive (false);
			noDataFoundLabelGO.SetActive (true);
		}
	}

	// MARK: - Buttons Handling

	public void CancelPlayerRequestSelected (string requestID)
	{
		// Player invitations are keyed by crew_invites_req_id; accepted is "0" to cancel and "1"
		// to accept, the only difference from AcceptPlayerRequestSelected.
		var serverRequestDict = new Dictionary<string, string> ();
		serverRequestDict.Add ("crew_invites_req_id", requestID);
		serverRequestDict.Add ("accepted", "0");
		DoCancelAcceptPlayerInvitations (serverRequestDict);
	}

	public void AcceptPlayerRequestSelected (string requestID)
	{
		var serverRequestDict = new Dictionary<string, string> ();
		serverRequestDict.Add ("crew_invites_req_id", requestID);
		serverRequestDict.Add ("accepted", "1");
		DoCancelAcceptPlayerInvitations (serverRequestDict);
	}

	public void CancelCartelRequestSelected (string requestID)
	{
		var serverRequestDict = new Dictionary<string, string> ();
		// Cartel invitations use cartel_invites_req_id and go to MCartel_Unity instead of
		// MCrew_Unity.
		serverRequestDict.Add ("cartel_invites_req_id", requestID);
		serverRequestDict.Add ("accepted", "0");
		DoCancelAcceptCartelInvitations (serverRequestDict);
	}

	public void AcceptCartelRequestSelected (string requestID)
	{
		var serverRequestDict = new Dictionary<string, string> ();
		serverRequestDict.Add ("cartel_invites_req_id", requestID);
		serverRequestDict.Add ("accepted", "1");
		DoCancelAcceptCartelInvitations (serverRequestDict);
	}
}
