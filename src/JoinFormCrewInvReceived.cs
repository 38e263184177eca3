/*
 * Lists the crew invitations this player has received, in two tables: form-crew requests go to
 * container "0" and join-crew invitations to container "1". GetDataFromServer sends one list
 * request for each, and each response handler is named after the class and event strings of its
 * request. A handler stores the rows, updates its container and shows its cancel-all button only
 * for more than one row. Each single or bulk deny, and a form-crew accept, re-fetches just its own
 * list, while accepting a join invitation opens the My Crew panel instead. Bulk denies first go
 * through a confirm popup that answers in ConfirmButtonClicked.
 */
using System;
using System.Collections.Generic;

public class JoinFormCrewInvReceived : JoinFormCrewInvBase, IPopup
{		
	#region UI_DATA

	[UnityEngine.Header("JoinFormCrewInvReceived")]
	public UnityEngine.GameObject cancelAllFormCrewReqButtonGO;
	public UnityEngine.GameObject cancelAllJoinCrewReqButtonGO;

	#endregion
	
	#region LOCAL_DATA

	/// <summary>
	/// Last rows shown in each table; each list response replaces them, and the cancel-all buttons
	/// check their counts.
	/// </summary>
	List<JSONObject> formNewCrewTableData;
	List<JSONObject> joinCrewTableData;

	#endregion

	#region OVERRIDE_METHODS
	
	/// <summary>
	/// Refreshes both tables; each response updates only its own container.
	/// </summary>
	public override void GetDataFromServer()
	{
		GetServerDataForFormingANewCrew();
		GetServerDataForJoiningCrew();
	}

	#endregion

	#region FORMING_C,_DENYING_CREW_INVITATIONS

	void GetServerDataForFormingANewCrew()
	{
		ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "list_user_crew_received" );
	}


	public void MCrew_Unity_list_user_crew_received( JSONObject serverData )
	{
		string serverDataString = serverData.ToString();
		// A response that prints as null becomes an empty list, so the container shows its no-data
		// label rather than the table.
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
			// Every container is offered the list, but only the one with containerID "0" reacts.
			containerItem.UpdateContainer( "0", formNewCrewTableData, this );
		}
		
		// The cancel-all button appears only for two or more rows: with one row it stays hidden
		// and the single deny remains.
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
		// The request is sent only when ShouldChangeMyCrewViewForActiveSelection returns false for
		// the join-or-form panel; otherwise the tap does nothing. Every action below uses the same
		// guard.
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

	#region ACCEPT_FORM_CREW_INVITATIONS

	void DoAcceptFormCrewRequest( Dictionary<string, string> serverRequestDict )
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeCrewJoinOrForm ) )
		{
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "accept_form_crew_request", serverRequestDict );
		}
	}


	/// <summary>
	/// Same refresh as a deny, since the accepted row no longer passes the accepted filter if the
	/// server marks it.
	/// </summary>
	public void MCrew_Unity_accept_form_crew_request( JSONObject serverData )
	{
		// now refresh the current view
		GetServerDataForFormingANewCrew();
	}

	#endregion

	#region CANCEL_ALL_FORM_CREW_INVITATIONS

	public void CancellAllFormCrewReqBtnPushed()
	{
		string confirmMessage = "Are you sure you want to deny all the requests?";
		// The identifier is what ConfirmButtonClicked compares to tell this popup from the
		// join-crew one. popupInterface is set to this object so its ConfirmButtonClicked gets the
		// answer.
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup( PopupType.PopupTypeConfirm, confirmMessage, "confirm_cancel_form_crew", "OK", "Cancel", "Result" );
		confirmPopup.popupInterface = this;
		confirmPopup.UpdatePopupButtons( "Yes", "No" );
	}


	void DoCancelAllFormCrewRequests()
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeCrewJoinOrForm ) )
		{
			// Unlike the single deny, this bulk request carries no parameters.
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "deny_invitations_crew_request" );
		}
	}

	
	public void MCrew_Unity_deny_invitations_crew_request( JSONObject serverData )
	{
		// now refresh the current view
		GetServerDataForFormingANewCrew();
	}

	#endregion

	#region JOINING_CREW_INVITATIONS

	void GetServerDataForJoiningCrew()
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		// Invite set to 1 asks for received invitations; the sent-side widget asks the same event
		// with 0.
		serverRequestDict.Add( "invite", "1" );
		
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
			// Rows are used as returned, without the accepted filter applied to the form-crew
			// list.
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
	
	
	public void MCrew_Unity_deny_crew_invites_requests( JSONObject serverData )
	{
		// now refresh the current view
		GetServerDataForJoiningCrew();
	}

	#endregion

	#region ACCEPT_JOIN_CREW_INVITATIONS

	void DoAcceptJoinCrewRequest( Dictionary<string, string> serverRequestDict )
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeCrewJoinOrForm ) )
		{
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "accept_crew_invites_requests", serverRequestDict );
		}
	}
	
	
	public void MCrew_Unity_accept_crew_invites_requests( JSONObject serverData )
	{
		// Any accepted value other than "0" opens My Crew with "1", which makes that panel refresh
		// the user's info. On "0" nothing happens and the invitation list is not re-fetched.
		string accepted = GetStringForKey( serverData, "accepted" );
		if( !accepted.Equals( "0" ) )
		{
			// show my crew panel on accepting the invitation & refresh the userManager info
			PanelsManager.instance.ShowPanel( PanelType.PanelTypeMyCrew, "1" );
		}
	}

	#endregion

	#region CANCEL_ALL_JOIN_CREW_INVITATIONS

	public void CancellAllJoinCrewReqBtnPushed()
	{
		string confirmMessage = "Are you sure you want to deny all the invitations?";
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


	public void AcceptFormCrewRequestSelected( string requestID )
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		serverRequestDict.Add( "request_id", requestID );
		
		DoAcceptFormCrewRequest( serverRequestDict );		
	}
	
	
	public void CancelJoinCrewRequestSelected( string requestID )
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		serverRequestDict.Add( "request_id", requestID );
		
		DoCancelJoinCrewRequest( serverRequestDict );
	}


	public void AcceptJoinCrewRequestSelected( string requestID )
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		// Join accepts send the id under crew_invites_req_id, while every deny sends it as
		// request_id.
		serverRequestDict.Add( "crew_invites_req_id", requestID );

		DoAcceptJoinCrewRequest( serverRequestDict );
	}

	#endregion
	
	#region POPUP_DELEGATE_METHODS
	
	public void ConfirmButtonClicked( GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict )
	{
		// Cancelling the popup sends nothing.
		if( okClicked )
		{
			// Only the join branch fills this dictionary; the form-crew bulk deny takes no
			// parameters.
			Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
			
			if( sender.identifier == "confirm_cancel_form_crew" )
			{
				DoCancelAllFormCrewRequests();
			}
			else if( sender.identifier == "confirm_cancel_join_crew" )
			{
				// we've denied all invites to join a crew
				serverRequestDict.Add( "invite", "1" );
				// Uses the same invite flag, 1, as this widget's list request.
				DoCancelAllJoinCrewRequests( serverRequestDict );
			}
		}
	}
	
	
	#endregion
}
