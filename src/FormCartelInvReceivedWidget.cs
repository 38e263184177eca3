/*
 * Lists cartel-forming invitations received by the user's crew. RefreshData queries the server by
 * crew ID, and the reply handler keeps only rows whose kACCEPTED field equals kZERO. It then
 * toggles between the table and a "no data" label. Accepting or denying a row sends its request
 * ID, and either reply reloads the whole list from the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class FormCartelInvReceivedWidget : GeneralScript {

	[Header("FormCartelInvReceivedWidget")]
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;

	GameObject delegateReference;

	List<JSONObject> tableDataList;
	
	//---------------------------//
	#region GENERAL METHODS
	public void RefreshData() {
		GetDataFromServer();
	}
	
	public void SetDelegateRef(GameObject newDelegateRef) {
		delegateReference = newDelegateRef;
	}
	#endregion
	//---------------------------//
	
	
	//---------------------------//
	
	void GetDataFromServer() {
		
		Dictionary<string,string> serverRequestDict =  new Dictionary<string, string>();
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kCREW_ID,UserManager.instance.crewID);
		
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 SERVER_COMMAND_LIST.kList_user_cartel_received,
		                                 serverRequestDict);
	}
	
	public void MCartel_Unity_list_user_cartel_received (JSONObject serverData) {
		// The reply is compared as serialized text against kNUll to detect a null payload. That
		// case becomes an empty list, so the "no data" branch runs.
		string dataAsStrings = serverData.ToString();
		if (dataAsStrings.Equals(GENERAL_CONSTANTS.kNUll)) {
			tableDataList = new List<JSONObject>();
		} else {
			tableDataList = GetListFromListForKeyValue(serverData.list,SERVER_RESPONSE_KEYS.kACCEPTED, SERVER_RESPONSE_KEYS.kZERO); //only show not accepted yet
		}
		
		if (tableDataList.Count > 0) {
			tableGO.SetActive(true);
			noDataFoundLabelGO.SetActive(false);
			// The table gets the filtered rows plus this widget's object as its owner reference.
			tableGO.GetComponent<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableDataList,gameObject);
		} else {
			tableGO.SetActive(false);
			noDataFoundLabelGO.SetActive(true);
		}
	}
	
	//---------------------------//

	void DoCancelInvitations(Dictionary<string,string> serverRequestDict) {
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 SERVER_COMMAND_LIST.kDeny_form_cartel_request_id,
		                                 serverRequestDict);
	}
	
	public void MCartel_Unity_deny_form_cartel_request_id (JSONObject serverData) {
		// The list is fetched again from the server after a deny, rather than removing the row
		// locally.
		RefreshData();
	}
	//---------------------------//

	void DoAcceptInvitations(Dictionary<string,string> serverRequestDict) {
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 "accept_form_cartel_request",
		                                 serverRequestDict);
	}
	
	public void MCartel_Unity_accept_form_cartel_request (JSONObject serverData) {
		// Like a deny, an accept reloads the full list.
		RefreshData();
	}
	//---------------------------//

	public void CancelRequestSelected(string requestID) {
		// The request ID is the only field sent.
		Dictionary<string,string> serverRequestDict =  new Dictionary<string, string>();
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kREQUEST_ID,requestID);
		
		DoCancelInvitations(serverRequestDict);
	}

	//---------------------------//
	
	public void AcceptRequestSelected(string requestID) {
		Dictionary<string,string> serverRequestDict =  new Dictionary<string, string>();
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kREQUEST_ID,requestID);
		
		DoAcceptInvitations(serverRequestDict);
	}
}
