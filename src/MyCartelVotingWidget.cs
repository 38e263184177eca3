/*
 * Lists cartel vote entries for the user's crew and sends a vote for another crew. The list
 * request sends crew_id. The reply fills the child table, or shows the no-data label when it is
 * empty or the JSON literal null. Voting sends change_don_vote with voted_crew_id and the user's
 * own crew_id only when the shared view check reports no change, and the reply reloads the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCartelVotingWidget : GeneralWidget {


	[Header("MyCartelVotingWidget")]
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;
	public UISlider tableVerticalSlider;


	private GameObject delegateReference;


	
	public void RefreshData(){
		
		GetDataFromServer();
		
	}
	
	public void SetDelegateRef(GameObject newDelegateRef){
		delegateReference = newDelegateRef;
	}

	
	private void GetDataFromServer(){
		
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("crew_id", UserManager.instance.crewID);
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "list_cartel_votes", paramsDict);
		
	}
	
	public void MCartel_Unity_list_cartel_votes(JSONObject serverData){
		
		
		List<JSONObject> tableDataList = new List<JSONObject>();
		if(!serverData.ToString().Equals("null")){
			tableDataList = serverData.list;
		}
		
		
		
		
		if(tableDataList.Count > 0){
			
			tableGO.SetActive(true);
			noDataFoundLabelGO.SetActive(false);
			
			// The table is found among children of this widget rather than read from tableGO.
			GeneralTableView tableView = gameObject.GetComponentInChildren<GeneralTableView>();
			tableView.TableView_UpdatTableWithOwnerRef(tableDataList, this.gameObject);
			
			tableVerticalSlider.value = 0.0f;
			
		}else{
			tableGO.SetActive(false);
			noDataFoundLabelGO.SetActive(true);
		}
		
	}





	private void DoVoteCrew(Dictionary<string, string> serverRequestDict){

		// A true result means the view is switching, so the vote is not sent at all.
		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		if(!activeSelectionChanged){
			ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "change_don_vote", serverRequestDict);
		}

	}

	public void MCartel_Unity_change_don_vote(JSONObject serverData){
		
		// Reloads the list so the table reflects the vote just sent.
		RefreshData();
		
	}

	
	
	public void VoteForCrewSelected(string selectedCrewID){
		Dictionary<string, string> paramsCollected = new Dictionary<string, string>();
		paramsCollected.Add("voted_crew_id", selectedCrewID);
		paramsCollected.Add("crew_id", UserManager.instance.crewID);
		DoVoteCrew(paramsCollected);
	}


}
