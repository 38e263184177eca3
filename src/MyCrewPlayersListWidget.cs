/*
 * Shows the crew's player list, optionally filtered. If the panel manager check allows it, the
 * search button sends the crew ID and the search field text, and the response either fills the
 * table or shows the no-data label.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCrewPlayersListWidget : GeneralWidget
{

	[Header ("MyCrewPlayersListWidget")]
	public UILabel searchButtonLabel;
	public UIInput searchTextField;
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
		var serverRequestDict = new Dictionary <string, string> ();
		serverRequestDict.Add ("crew_id", UserManager.instance.crewID);
		// The field text is sent as is; an empty field is the case the button label calls Show
		// All.
		serverRequestDict.Add ("searchString", searchTextField.value);
		ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "list_my_crew_players", serverRequestDict);
	}
	
	public void MCrew_Unity_list_my_crew_players (JSONObject serverData)
	{
		var dataArray = new List<JSONObject> ();
		
		var tmpDataResult = serverData.ToString ();
		// A JSON null body leaves dataArray empty, which shows the no-data label.
		if (!tmpDataResult.Equals ("null")) {
			dataArray = serverData.list;
		}
		
		// Update UI with received new data
		if (dataArray.Count > 0) {
			tableGO.SetActive (true);
			noDataFoundLabelGO.SetActive (false);
			// Finds the table view among this widget's children rather than through tableGO.
			gameObject.GetComponentInChildren<GeneralTableView> ().TableView_UpdatTableWithOwnerRef (dataArray, gameObject);
			tableVerticalSlider.value = 0.0f;
		} else {
			tableGO.SetActive (false);
			noDataFoundLabelGO.SetActive (true);
		}
	}

	// MARK: - Input From Text Fields Handling

	public void SearchTextFieldValueChanged ()
	{
		// While searching contain Search if case else Show ALL
		if (searchTextField.value.Length > 0) {
			// Only the label changes here; no request is sent until the button is pushed.
			searchButtonLabel.text = "Search";
		} else {
			searchButtonLabel.text = "Show All";
		}
	}

	// MARK: - Buttons Handling

	public void SearchButtonPushed ()
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			RefreshData ();
		}
	}
}
