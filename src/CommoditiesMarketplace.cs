/*
 * Lists marketplace items fetched page by page from the server and lets the player narrow them by
 * commodity, either through a popup or a separate filter view. A refresh rebuilds the commodity
 * choices from GameManager, prefixed by "All" (id 0) and "My Stuff" (id -1), then requests page 1.
 * Each response either replaces the table for page 1 or appends to it. A show_next of "YES" arms
 * Update to fetch the next page once the table is scrolled to the bottom. filterDictionary holds
 * the parameters of every request, and selectionPopupData holds the choices with one marked
 * selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommoditiesMarketplace : GeneralPanel, IPopup {
	
	[Header("CommoditiesMarketplace")]
	public UILabel selectionButtonLabel;
	public GameObject noDataFoundLabel;
	public GameObject availableCommoditiesTable;
	
	public GameObject commoditiesFilterGroup;
	public GameObject commoditiesMainViewGroup;
	
	public UISlider tableVerticalSlider;
	
	private ArrayList selectionItemsList;
	
	/// <summary>
	/// Commodity choices as JSON objects with text, id and selected fields; it starts empty, which
	/// tells the first refresh to build the default filter.
	/// </summary>
	private JSONObject selectionPopupData = new JSONObject(JSONObject.Type.ARRAY);
	private string activeSelectionID = "0";

	/// <summary>
	/// Request parameters sent with every search; its pages entry is always replaced by currentPage
	/// when a request is built.
	/// </summary>
	private Dictionary<string, string> filterDictionary;
	
	/// <summary>
	/// 1-based page of the last request, set back to 1 by a refresh, a search or a selection
	/// change.
	/// </summary>
	private int currentPage = 1;
	/// <summary>
	/// Set only by a response whose show_next is "YES"; Update clears it before requesting, so a
	/// slider resting at the bottom triggers one request per page, not one per frame.
	/// </summary>
	private bool showNext = false;

	#region Lifecycle
	public override string GetPanelTitle() {
		       
		return "Marketplace";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeCommoditiesMarketplace;
	}	
	
	void Update() {
		
		if (gameObject.activeInHierarchy) {
			
			if(showNext && tableVerticalSlider.value >= 1.0f) {
			
				Log("Load next page");
				showNext = false;
				currentPage++;
				GetAvailableItemsList();
			}
		}
	}

	#endregion
	
	#region Server Communication
	
	public override void UpdateServerInfo(bool isBackBtn = false) {
			
		// True only before the first list is built, since every build adds at least the two fixed
		// entries.
		if(selectionPopupData.list.Count == 0) {

			UpdateFilterDictionaryForDefaultValues();
		}

		// Coming back by the back button keeps the current page, list and filter and sends no
		// request.
		if (isBackBtn == false) {

			currentPage = 1;
			GetSelectionItemsList();
		}			
	}
	
	private void GetSelectionItemsList() {
		
		ShowMainView();
		
		selectionItemsList = new ArrayList();
		
		// Each commodity becomes a choice carrying its name and id, with none selected.
		JSONObject[] allCommodities = GameManager.instance.GetAllCommodities();
			
			selectionItemsList.AddRange(allCommodities);
		
			// Rebuilding marks "All" as the selected choice again.
			selectionPopupData = new JSONObject(JSONObject.Type.ARRAY);
			
			JSONObject allItemJsonList = new JSONObject(JSONObject.Type.OBJECT);
			allItemJsonList.AddField("text", "All");
			allItemJsonList.AddField("id", "0");
			allItemJsonList.AddField("selected", "1");
			
			JSONObject myStuffItemJsonList = new JSONObject(JSONObject.Type.OBJECT);
			myStuffItemJsonList.AddField("text", "My Stuff");
			myStuffItemJsonList.AddField("id", "-1");
			myStuffItemJsonList.AddField("selected", "0");
			
			// All & My Stuff
			selectionPopupData.Add(allItemJsonList.Copy());
			selectionPopupData.Add(myStuffItemJsonList.Copy());
						
			for (int i = 0; i < selectionItemsList.Count; i++)
			{
					JSONObject temp = new JSONObject();
					temp = selectionItemsList[i] as JSONObject;
					
					JSONObject tempJSON = new JSONObject(JSONObject.Type.OBJECT);
					
					tempJSON.AddField("text", GetStringForKey(temp, "name"));
					tempJSON.AddField("id", GetStringForKey(temp, "id"));
					tempJSON.AddField("selected", "0");
					
					selectionPopupData.Add(tempJSON.Copy());
			}
			
			// Continue to retrieve available items list
			GetAvailableItemsList();
	}
	
	private void GetAvailableItemsList() {
		
		// Sends the current filter; the reply is handled by MMarketplace_search_marketplace_unity,
		// named after the class and event passed here.
		ServerManager.instance.DoRequest(gameObject, "MMarketplace", "search_marketplace_unity", GetServerRequestDictionary());
	}
	
	/**
	 * ServerResponse
	 */
	public void MMarketplace_search_marketplace_unity(JSONObject serverData) {
		
		// Cleared first, so a reply without show_next "YES" stops paging.
		showNext = false;
		
		if(GetStringForKey(serverData, "show_next").Equals("YES")) {
			
			showNext = true;
		}
		
		List<JSONObject> availableItemsList = serverData.GetField ("list").list;
		if (availableItemsList.Count > 0) {
			
			availableCommoditiesTable.SetActive(true);
			
			// Page 1 replaces the rows and scrolls back to the top; later pages are appended.
			if(currentPage == 1) {
				
				gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(availableItemsList, this.gameObject);
				
				tableVerticalSlider.value = 0.0f;

			} else {

				gameObject.GetComponentInChildren<GeneralTableView>().TableView_AddCells(availableItemsList);
			}
			
			// Update the UI
			noDataFoundLabel.SetActive(false);


		} else {

			availableCommoditiesTable.SetActive(false);
			noDataFoundLabel.SetActive(true);
		}
		
	}

	
	#endregion
	
	#region Commodities Filter View Management
	
	public void ShowFilterView() {
		
		// Update filter panel values
		commoditiesMainViewGroup.SetActive(false);
		commoditiesFilterGroup.SetActive(true);
		
		// The filter receives the current choices with their selected flags and resets its own
		// fields before showing them.
		commoditiesFilterGroup.GetComponent<CommoditiesMarketplaceFilter>().UpdateCommoditiesSelectionTable(selectionPopupData.list);
	}
	
	/**
	 * Called from FilterController and or CancelAction
	 */
	public void ShowMainView() {

		commoditiesMainViewGroup.SetActive(true);
		commoditiesFilterGroup.SetActive(false);
	}
	
	#endregion
	
	#region Actions
	
	public void CommodityTypeSelectionButtonPushed() {

		// ConfirmButtonClicked checks for the "selection" identifier, and setting popupInterface
		// to this panel lets the popup report its confirmation back here.
		TitleWithSimpleTablePopup popup = (TitleWithSimpleTablePopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTitleWithSimpleTable,
		                                                        selectionPopupData, "selection");
		popup.popupInterface = this;
		popup.UpdateTitleLabel("Refine Search");
	}
	
	public void HistoryButtonPushed() {
		
		// Passes the class and event of the history request to the web view popup instead of
		// calling the server from this panel.
		JSONObject paramsDict = new JSONObject();
		paramsDict.AddField("class", "MMarketplace");
		paramsDict.AddField("event", "get_user_history_unity");
		
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, paramsDict);
	}
	
	public void RefreshButtonPushed() {

		currentPage = 1;
		
		GetSelectionItemsList();
		
	}
	
	public void FilterButtonPushed() {
		
		ShowFilterView();
	}
	
	/**
	 * Called from subview
	 */
	public void FilterSearchButtonPushed() {
		
		// After this call filterDictionary is the filter component's own dictionary object, so the
		// two share one instance and each later search refills it in place. The Clear beforehand
		// empties whichever dictionary was held before.
		filterDictionary.Clear();
		filterDictionary = commoditiesFilterGroup.GetComponent<CommoditiesMarketplaceFilter>().ServerValuesContainerAsDict();

		// Marks the chosen commodity in the choices, updates the button label and resets to page 1
		// before the request.
		ActivateSelectedCommodityComponents(filterDictionary["commodities_id"]);
		
		// Get Item List, keeping the selection list just marked
		ShowMainView();
		GetAvailableItemsList();
	}

	#endregion
		
	#region Filter Destionary 
	
	private void UpdateFilterDictionaryForDefaultValues() {

		// Defaults used before any filter search: no owner name, filter type "2", ordering by unit
		// price ascending, and commodity id "0", the "All" entry.
		filterDictionary = new Dictionary<string, string>();
		
		filterDictionary.Add("owner_name", string.Empty);
		filterDictionary.Add("pages", currentPage.ToString());
		filterDictionary.Add("filter_type", "2");
		filterDictionary.Add("order_by", "unit_price ASC");

		filterDictionary.Add("commodities_id", "0");

	}	
	
	/**
	 * Translated Dictionary from filter to Server Communication request
	 */
	private Dictionary<string, string> GetServerRequestDictionary() {
		
		// Need this for each page check
		Dictionary<string, string> valueDictionary = new Dictionary<string, string>();

		// Copies every entry but swaps in currentPage for pages, so one filter serves all pages:
		// on page 3 the request sends pages "3" whatever value is stored.
		foreach(KeyValuePair<string, string> kvp in filterDictionary) {

		    if(kvp.Key == "pages") {
		    	    valueDictionary.Add (kvp.Key, currentPage.ToString());
		    } else {
		    	    valueDictionary.Add (kvp.Key, kvp.Value);

		    }
		    
		}
		
		return valueDictionary;
	}
	
	#endregion

	#region Selection
	
	/**
	 * Gets called from Commodities Filter
	 */
	private void ActivateSelectedCommodityComponents(string selectionID) {
		
		// Keeps the old entries for reading while selectionPopupData is replaced by a fresh array.
		List<JSONObject> listJSON = selectionPopupData.list;
		selectionPopupData = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach (JSONObject item in listJSON)
		{
			JSONObject tempJSON = new JSONObject(JSONObject.Type.OBJECT);
			tempJSON.AddField("text", GetStringForKey(item, "text"));
			tempJSON.AddField("id", GetStringForKey(item, "id"));
			
			// Only entries whose id equals selectionID are marked; if none match, the label keeps
			// its text but commodities_id still changes.
			if(GetStringForKey(item, "id").Equals(selectionID)) {
				
				tempJSON.AddField("selected", "1");
				activeSelectionID = selectionID;
				
				selectionButtonLabel.text = GetStringForKey(item, "text");
				
			} else {
				
				tempJSON.AddField("selected", "0");
			}
			
			selectionPopupData.Add(tempJSON.Copy());
		}

		filterDictionary["commodities_id"] = selectionID;

		// A new selection starts paging again from page 1.
		currentPage = 1;
		
	}

	/**
	 * Gets called from the popup view once the callback is initiated
	 */
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict) {

		// Handle callback based on send type
		if(okClicked && sender.identifier == "selection") {
			
			// Activate newly selected components
			ActivateSelectedCommodityComponents(paramsDict["id"]);

			// Get Item List with updated filter
			GetAvailableItemsList();
		}
	}
	#endregion

	
}
