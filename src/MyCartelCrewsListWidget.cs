/*
 * Lists the crews of the user's cartel, optionally narrowed by search text, and switches between
 * the table and a no-data label. RefreshData sends cartel_id and the current search text. The
 * reply fills the child table with this widget as owner and resets the vertical slider to 0.
 */
using UnityEngine;
using System.Collections.Generic;


public class MyCartelCrewsListWidget : GeneralWidget {


	[Header("MyCartelCrewsListWidget")]
	public UILabel searchButtonLabel;

	public UIInput searchTextField;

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
		paramsDict.Add("cartel_id", UserManager.instance.cartelID);
		paramsDict.Add("searchString", searchTextField.value);
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "list_my_cartel_crews", paramsDict);

	}

	public void MCartel_Unity_list_my_cartel_crews(JSONObject serverData){
		
		
		List<JSONObject> tableDataList = new List<JSONObject>();
		// A reply whose text is the JSON literal null is treated as an empty list and shows the
		// no-data label.
		if(!serverData.ToString().Equals("null")){
			tableDataList = serverData.list;
		}




		if(tableDataList.Count > 0){
			
			tableGO.SetActive(true);
			noDataFoundLabelGO.SetActive(false);
			
			GeneralTableView tableView = gameObject.GetComponentInChildren<GeneralTableView>();
			tableView.TableView_UpdatTableWithOwnerRef(tableDataList, this.gameObject);
			
			tableVerticalSlider.value = 0.0f;
			
		}else{
			tableGO.SetActive(false);
			noDataFoundLabelGO.SetActive(true);
		}
		
	}


	public void SearchTextFieldValueChanged(){
		
		// Changes the label only: an empty field still searches, sending an empty string, and the
		// button then reads Show All.
		if(searchTextField.value.Length>0){
			searchButtonLabel.text = "Search";
		}else{
			searchButtonLabel.text = "Show All";
		}
		
	}

	
	public void SearchButtonPushed(){

		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		// When the shared view check reports that the view has to change, no request is sent.
		if(!activeSelectionChanged){
			RefreshData();
		}

	}


	
	
}
