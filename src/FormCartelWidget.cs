/*
 * Runs the "form cartel" tab. RefreshData clears the name field, disables the form button and
 * fetches the crew's sent requests, keeping only rows whose kACCEPTED equals kONE. Two or more
 * accepted rows swap in the "requirement met" container. Pressing the form button sends the typed
 * name with the crew ID. A reply whose kCREATED value is not kZERO opens the MyCartel panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class FormCartelWidget : GeneralScript {

	[Header("FormCartelWidget")]
	public GameObject tableGO;
	public GameObject noDataFoundLabelGO;
	public GameObject reqNotMetContainerGO;
	public GameObject reqMetContainerGO;
	public UIInput cartelNameTextField;
	public UIButton formCartelButton;

	GameObject delegateReference;

	List<JSONObject> tableDataList;

	//---------------------------//
	#region GENERAL METHODS
	public void RefreshData() {
		// The field is cleared before the button state is recomputed, so every refresh leaves the
		// button disabled.
		cartelNameTextField.value = "";
		UpdateFormCartelButtonState();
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
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kREQUEST_CREW_ID,UserManager.instance.crewID);
		
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 SERVER_COMMAND_LIST.kList_user_cartel_request,
		                                 serverRequestDict);
	}
	
	public void MCartel_Unity_list_user_cartel_request (JSONObject serverData) {
		string dataAsStrings = serverData.ToString();
		if (dataAsStrings.Equals(GENERAL_CONSTANTS.kNUll)) {
			tableDataList = new List<JSONObject>();
		} else {
			tableDataList = GetListFromListForKeyValue(serverData.list,SERVER_RESPONSE_KEYS.kACCEPTED, SERVER_RESPONSE_KEYS.kONE); // only show accepted ones
		}
		
		if (tableDataList.Count > 0) {
			tableGO.SetActive(true);
			noDataFoundLabelGO.SetActive(false);
			
			// update invitations accepted
			if (tableDataList.Count>=2) {
				reqNotMetContainerGO.SetActive(false);
				reqMetContainerGO.SetActive(true);
			} else {
				reqNotMetContainerGO.SetActive(true);
				reqMetContainerGO.SetActive(false);
			}
			
			// The first active GeneralTableView under this widget receives the rows; tableGO was
			// activated just above.
			gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableDataList,gameObject);

		} else {
			
			reqNotMetContainerGO.SetActive(true);
			reqMetContainerGO.SetActive(false);
			
			tableGO.SetActive(false);
			noDataFoundLabelGO.SetActive(true);
		}
	}

	//---------------------------//
	
	void DoCreateCartel() {

		Dictionary<string,string> serverRequestDict =  new Dictionary<string, string>();
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kNAME,cartelNameTextField.value);
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kREQUEST_CREW_ID,UserManager.instance.crewID);

		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 SERVER_COMMAND_LIST.kCreate_Cartel,
		                                 serverRequestDict);
	}
	
	public void MCartel_Unity_create_cartel (JSONObject serverData) {
		string isCreated = GetStringForKey(serverData,SERVER_RESPONSE_KEYS.kCREATED);
		// Any created value other than kZERO counts as success. A kZERO reply leaves the tab as it
		// was.
		if (!isCreated.Equals(SERVER_RESPONSE_KEYS.kZERO)) {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeMyCartel, SERVER_RESPONSE_KEYS.kONE ,true);
		}
	}
	
	//---------------------------//

	void UpdateFormCartelButtonState() {
		// Any non-empty text enables the button, even a single space.
		if (cartelNameTextField.value.Length > 0) {
			EnableButton(formCartelButton);
		} else {
			DisableButton(formCartelButton);
		}

	}

	//---------------------------//

	public void GoToTheWorldButtonPushed() {
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeTheWorld);
	}

	public void FormCartelButtonPushed() {
		DoCreateCartel();
	}
	
	public void CartelNameTextFieldChanged() {
		UpdateFormCartelButtonState();
	}

}
