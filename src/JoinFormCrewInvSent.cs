/*
 * Lists the crew requests and invitations this player has sent, using the same two containers as
 * the received side: form-crew requests in "0" and join-crew invitations, listed with invite set
 * to 0, in "1". Each list response stores the rows, updates the matching container and shows its
 * cancel-all button only above one row. Single denies and both confirmed bulk denies re-fetch just
 * their own list; there are no accept actions. The bulk form-crew deny sends the current user's ID
 * as request_users_id, while the received side's version sends nothing.
 */
using System;
using System.Collections.Generic;

public class JoinFormCrewInvSent : JoinFormCrewInvBase, IPopup
{

	#region UI_DATA

	[UnityEngine.Header("JoinFormCrewInvSent")]
	public UnityEngine.GameObject cancelAllFormCrewReqButtonGO;
	public UnityEngine.GameObject cancelAllJoinCrewReqButtonGO;
	
	#endregion

	#region LOCAL_DATA
	
	List<JSONObject> formNewCrewTableData;
	List<JSONObject> joinCrewTableData;

	#endregion
	
	#region OVERRIDE_METHODS

	public override void GetDataFromServer()
	{
		GetServerDataForFormingANewCrew();
		GetServerDataForJoiningCrew();
	}
	
	#endregion

	#region FORMING_,_DENYING_CREW_INVITATIONS

	void GetServerDataForFormingANewCrew()
	{
		// Sent counterpart of list_user_crew_received; the response is handled by
		// MCrew_Unity_list_user_crew_request below.
		ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "list_user_crew_request" );
	}


	public void MCrew_Unity_list_user_crew_request( JSONObject serverData )
	{
		string serverDataString = serverData.ToString();
		// A null response becomes an empty list, so container "0" shows its no-data label.
		if( serverDataString.Equals( "null" ) )
		{
			formNewCrewTableData = new List<JSONObject>();
		}
		else
		{
			// table row 0 means a form crew invitation
			formNewCrewTableData = GetListFromListForKeyValue( serverData.list, "accepted", "0" );
		}
		
		foreach( ContainerObject containerItem in containersGOList )
		{
			containerItem.UpdateContainer( "0", formNewCrewTableData, this );
		}
		
		// With 0 or 1 rows the cancel-all button is hidden; from 2 rows on it shows.
		if( formNewCrewTableData.Count > 1 )
		{
			cancelAllFormCrewReqButtonGO.SetActive( true );
		}
		else
		{
			cancelAllFormCrewReqButtonGO.SetActive( false );
		}
	}


	void DoCancelFormCrewRequest( Dictionary<string, string> serverRequestDict )
	{
		// As on the received side, the request goes out only when
		// ShouldChangeMyCrewViewForActiveSelection is false for the join-or-form panel; every
		// action here uses this guard.
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeCrewJoinOrForm ) )
		{
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "deny_crew_requests", serverRequestDict );
		}
	}
	
	
	/// <summary>
	/// Re-fetches only the form-crew list; the join-crew table keeps its rows.
	/// </summary>
	public void MCrew_Unity_deny_crew_requests( JSONObject serverData )
	{
		// now refresh the current view
		GetServerDataForFormingANewCrew();
	}

	#endregion

	#region CANCEL_ALL_FORM_CREW_INVITATIONS

	public void CancellAllFormCrewReqBtnPushed()
	{
		string confirmMessage = "Are you sure you want to deny all the requests?";
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup( PopupType.PopupTypeConfirm, confirmMessage, "confirm_cancel_form_crew", "OK", "Cancel", "Result" );
		confirmPopup.popupInterface = this;
		confirmPopup.UpdatePopupButtons( "Yes", "No" );
	}


	/// <summary>
	/// The dictionary is built in ConfirmButtonClicked and holds the current user's ID.
	/// </summary>
	void DoCancelAllFormCrewRequests( Dictionary<string, string> serverRequestDict )
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeCrewJoinOrForm ) )
		{
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "deny_form_crew_request", serverRequestDict );
		}
	}

	
	public void MCrew_Unity_deny_form_crew_request( JSONObject serverData )
	{
		// now refresh the current view
		GetServerDataForFormingANewCrew();
	}

	#endregion

	#region JOINING_CREW_INVITATIONS

	void GetServerDataForJoiningCrew()
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		// Invite set to 0 asks for sent invitations; the received widget asks the same event with
		// 1.
		serverRequestDict.Add( "invite", "0" );
		
		ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "list_user_invites_request", serverRequestDict );
	}
	
	
	public void MCrew_Unity_list_user_invites_request( JSONObject serverData )
	{
		string serverDataString = serverData.ToString();
		if( serverDataString.Equals( "null" ) )
		{
			joinCrewTableData = new List<JSONObject>();
		}
		else
		{
			// Rows are used as returned, with no accepted filter.
			joinCrewTableData = serverData.list; 
		}
		
		foreach( ContainerObject containerItem in containersGOList )
		{
			// Only the container with containerID "1" takes these rows.
			containerItem.UpdateContainer( "1", joinCrewTableData, this );
		}
		
		if( joinCrewTableData.Count > 1 )
		{
			cancelAllJoinCrewReqButtonGO.SetActive( true );
		}
		else
		{
			cancelAllJoinCrewReqButtonGO.SetActive( false );
		}
	}
	
	
	void DoCancelJoinCrewRequest( Dictionary<string, string> serverRequestDict )
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeCrewJoinOrForm ) )
		{
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "deny_crew_invites_requests", serverRequestDict );
		}
	}
	
	
	/// <summary>
	/// Re-fetches only the join-crew list.
	/// </summary>
	public void MCrew_Unity_deny_crew_invites_requests( JSONObject serverData )
	{
		// now refresh the current view
		GetServerDataForJoiningCrew();
	}
	

	#endregion

	#region CANCEL_ALL_JOIN_CREW_INVITATIONS

	public void CancellAllJoinCrewReqBtnPushed()
	{
		// Same message as the form-crew confirm; only the identifier tells the two apart in
		// ConfirmButtonClicked.
		string confirmMessage = "Are you sure you want to deny all the requests?";
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup( PopupType.PopupTypeConfirm, confirmMessage, "confirm_cancel_join_crew", "OK", "Cancel", "Result" );
		confirmPopup.popupInterface = this;
		confirmPopup.UpdatePopupButtons( "Yes", "No" );
	}
	
	
	void DoCancelAllJoinCrewRequests( Dictionary<string, string> serverRequestDict )
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeCrewJoinOrForm ) )
		{
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "deny_all_crew_invites_request", serverRequestDict );
		}
	}
	
	
	public void MCrew_Unity_deny_all_crew_invites_request( JSONObject serverData )
	{
		// Refresh the current view
		GetServerDataForJoiningCrew();
	}
	
	
	#endregion

	#region USER_INTERACTIONS

	public void CancelFormCrewRequestSelected( string requestID )
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		serverRequestDict.Add( "request_id", requestID );
		
		DoCancelFormCrewRequest( serverRequestDict );
	}

	
	public void CancelJoinCrewRequestSelected( string requestID )
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		// Join denies send the id under request_id, as form-crew denies do.
		serverRequestDict.Add( "request_id", requestID );
		
		DoCancelJoinCrewRequest( serverRequestDict );
	}

	#endregion
	#region POPUP_DELEGATE_METHODS
	
	public void ConfirmButtonClicked( GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict )
	{
		// A cancelled popup sends nothing.
		if( okClicked )
		{
			// Each branch fills this dictionary with the parameter its bulk deny needs.
			Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
			
			if( sender.identifier == "confirm_cancel_form_crew" )
			{
				// we've denied all crew formation requests
				serverRequestDict.Add( "request_users_id", UserManager.instance.GetUserID().ToString() );
				// The user ID is sent as text, and the panel guard in DoCancelAllFormCrewRequests
				// can still stop the request.
				DoCancelAllFormCrewRequests( serverRequestDict );
			}
			else if( sender.identifier == "confirm_cancel_join_crew" )
			{
				// we've denied all invites to join a crew
				serverRequestDict.Add( "invite", "0" );
				// Uses the same invite flag, 0, as this widget's list request.
				DoCancelAllJoinCrewRequests( serverRequestDict );
			}
		}
	}
	
	
	#endregion
}
