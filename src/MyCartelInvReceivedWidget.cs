/*
 * Lists cartel invite requests marked invite 0 and lets the user accept or cancel each one. The
 * request sends invite 0, and the reply is filtered again to rows whose invite is 0 before it
 * fills the table on tableGO. Accepting and cancelling send the same
 * final_invites_request_cartel_cw event and differ only in accepted being 1 or 0. That reply
 * reloads the list. Both actions are skipped when ShouldChangeMyCrewViewForActiveSelection reports
 * that the view must change.
 */
using UnityEngine;
using System.Collections.Generic;


public class MyCartelInvReceivedWidget : GeneralScript {

	
	[Header("MyCartelInvReceivedWidget")]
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
		paramsDict.Add("invite", "0");
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "list_cartel_invites_request", paramsDict);
		
	}
	
	public void MCartel_Unity_list_cartel_invites_request(JSONObject serverData){


		string serverDataString = serverData.ToString();
		if(serverDataString.Equals("null")){
			tableDataList = new List<JSONObject>();
		}else{
			// Filtering on the client keeps only rows whose invite value is the string 0, even if
			// the reply holds others.
			tableDataList = GetListFromListForKeyValue(serverData.list, "invite", "0");
		}

		if(tableDataList.Count > 0){
			
			tableGO.SetActive(true);
			noDataFoundLabelGO.SetActive(false);
			
			// The table component is read from tableGO itself, not searched for among children.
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
	
	private void DoAcceptInvitations(Dictionary<string, string> serverRequestDict){
		
		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		if(!activeSelectionChanged){
			ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "final_invites_request_cartel_cw", serverRequestDict);
		}
		
	}

	public void MCartel_Unity_final_invites_request_cartel_cw(JSONObject serverData){
		
		// Reloads after either accept or cancel, since both share this event.
		RefreshData();
		
	}

	
	
	
	
	public void CancelRequestSelected(string requestID){
		Dictionary<string, string> paramsCollected = new Dictionary<string, string>();
		paramsCollected.Add("cartel_invites_req_id", requestID);
		// accepted 0 cancels; AcceptRequestSelected sends 1 with the same id key and event.
		paramsCollected.Add("accepted", "0");
		DoCancelInvitations(paramsCollected);
	}
	
	public void AcceptRequestSelected(string requestID){
		Dictionary<string, string> paramsCollected = new Dictionary<string, string>();
		paramsCollected.Add("cartel_invites_req_id", requestID);
		paramsCollected.Add("accepted", "1");
		DoAcceptInvitations(paramsCollected);
	}


}
