/*
 * Follows the same list-and-cancel flow as the received-requests widget but is scoped to invite 1.
 * The request sends invite 1, the reply is filtered to rows with invite 1, and only cancelling is
 * offered. Cancelling sends final_invites_request_cartel_cw with accepted 0, is skipped when the
 * shared view check reports a change, and its reply reloads the list.
 */
using UnityEngine;
using System.Collections.Generic;


public class MyCartelInvitationsSentWidget : GeneralScript {

	
	[Header("MyCartelInvitationsSentWidget")]
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;
	public UISlider tableVerticalSlider;
	
	private GameObject delegateReference;
	
	private List<JSONObject> tableDataList;


	
	public void RefreshData(){
		
		GetDataFromServer();
		
	}
	
	public void SetDelegateRef(GameObject newDelegateRef){
		delegateReference = newDelegateRef;
	}
	
	
	private void GetDataFromServer(){
		
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("cartel_id", UserManager.instance.cartelID);
		paramsDict.Add("invite", "1");
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "list_cartel_invites_request", paramsDict);
		
	}
	
	public void MCartel_Unity_list_cartel_invites_request(JSONObject serverData){
		
		
		string serverDataString = serverData.ToString();
		// The JSON literal null becomes an empty list, which shows the no-data label.
		if(serverDataString.Equals("null")){
			tableDataList = new List<JSONObject>();
		}else{
			// Keeps only rows whose invite value is the string 1, matching the parameter sent in
			// the request.
			tableDataList = GetListFromListForKeyValue(serverData.list, "invite", "1");
		}
		
		if(tableDataList.Count > 0){
			
			tableGO.SetActive(true);
			noDataFoundLabelGO.SetActive(false);
			
			GeneralTableView tableView = tableGO.GetComponent<GeneralTableView>();
			tableView.TableView_UpdatTableWithOwnerRef(tableDataList, this.gameObject);
			
			tableVerticalSlider.value = 0.0f;
			
		}else{
			tableGO.SetActive(false);
			noDataFoundLabelGO.SetActive(true);
		}
		
	}
	


	private void DoCancelInvitations(Dictionary<string, string> serverRequestDict){

		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		if(!activeSelectionChanged){
			ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "final_invites_request_cartel_cw", serverRequestDict);
		}

	}

	public void MCartel_Unity_final_invites_request_cartel_cw(JSONObject serverData){
		
		RefreshData();
		
	}
	
	
	/// <summary>
	/// requestID goes out as cartel_invites_req_id, the same key used by the received-requests
	/// widget.
	/// </summary>
	public void CancelRequestSelected(string requestID){
		Dictionary<string, string> paramsCollected = new Dictionary<string, string>();
		paramsCollected.Add("cartel_invites_req_id", requestID);
		paramsCollected.Add("accepted", "0");
		DoCancelInvitations(paramsCollected);
	}

}
