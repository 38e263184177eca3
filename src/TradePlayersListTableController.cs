/*
 * Drives a paged, selectable table of players, showing either world search results or friends. The
 * two UpdateTable methods store the search parameters and request page 1. Each request adds the
 * current page to a copy of those parameters. ProcessServerData replaces the table on page 1 or
 * appends cells on later pages, and allows more pages only when show_next is YES. Update watches
 * the scroll position and fetches the next page near the bottom. CellSelected toggles a single
 * selected user ID, refreshes every registered cell and notifies parentReference.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TradePlayersListTableController : GeneralScript
{
	public GameObject parentReference;
	public UIScrollView playersTableScrollView;
	public UIPanel playersTablePanel;

	public PlayersListType playersListType = PlayersListType.PlayersListTypeTheWorld;
	
	/// <summary>
	/// -1 means no user is selected; IsAnyUserSelected tests for it and
	/// ResetToDefaultsSelectedUserID restores it.
	/// </summary>
	string selectedUserID = "-1";

	/// <summary>
	/// Update overwrites these values whenever it checks for paging; they are public, so they show
	/// in the Inspector.
	/// </summary>
	[Header("Don't modify it")]
	public Bounds mBounds;
	public float contentSizeHeight;
	public float panelHeight;
	public float offsetY;
	public int currentPage;
	public bool showNext;

	[HideInInspector]
	public Dictionary<string,string> searchParamsDict;

	/// <summary>
	/// Holds the cells passed to RegisterCell, which are told of selection changes; it is emptied
	/// when page 1 replaces the table.
	/// </summary>
	ArrayList cellsRegisteredList;

	void Awake()
	{
		searchParamsDict = new Dictionary<string,string>();
		cellsRegisteredList = new ArrayList();
		
		currentPage = 1;
	}

	void Update()
	{
		// showNext gates paging: it is cleared before each next-page request, so only one request
		// runs until its reply allows more.
		if (playersTablePanel.isActiveAndEnabled && showNext) {
			mBounds = playersTableScrollView.bounds;
			
			float threshold = 50f;
			contentSizeHeight = mBounds.extents.y * 2f;
			panelHeight = playersTablePanel.GetViewSize().y;
			offsetY = playersTablePanel.clipOffset.y;
			// The next page loads when the content bottom is within 50 units of the visible
			// bottom. Example: content 800, view 600 and offset -260 give 850 < 860, so the next
			// page is requested. Zero-height content or a positive offset never triggers a load.
			if (contentSizeHeight + threshold < panelHeight + Mathf.Abs(offsetY) && (contentSizeHeight > 0) && offsetY <= 0) {
				Log("Load next page");
				showNext = false;
				currentPage++;
				MakeServerRequest();
			}
		}
	}

	public void UpdateTableWithWorldPlayersList(Dictionary<string,string> newSearchParams, GameObject parentObject)
	{
		if ((newSearchParams != null) && (newSearchParams.Count > 0)) {
			// The caller's dictionary is kept by reference; when none is given, the search string
			// defaults to empty.
			searchParamsDict = newSearchParams;
		}else {
			searchParamsDict = new Dictionary<string,string>();
			searchParamsDict.Add("searchString", string.Empty);
		}
		parentReference = parentObject;
		// A new search restarts at page 1 and stops paging until its reply, so the reply replaces the
		// table instead of appending.
		currentPage = 1;
		showNext = false;
		playersListType = PlayersListType.PlayersListTypeTheWorld;
		MakeServerRequest();	
	}

	public void UpdateTableWithFriendsList(Dictionary<string,string> newSearchParams, GameObject parentObject)
	{
		if ((newSearchParams != null) && (newSearchParams.Count > 0)) {
			searchParamsDict = newSearchParams;
		}else {
			searchParamsDict = new Dictionary<string,string>();
			searchParamsDict.Add("searchString", string.Empty);
		}
		parentReference = parentObject;
		currentPage = 1;
		showNext = false;

		playersListType = PlayersListType.PlayersListTypeFriends;
		MakeServerRequest();
	}

	//server request
	public void MakeServerRequest()
	{
		switch (playersListType)
		{
		case PlayersListType.PlayersListTypeTheWorld:
			MakeServerRequestForWorldPlayersList();
			break;
		case PlayersListType.PlayersListTypeFriends:
			MakeServerRequestForFriendsList();
			break;
		default:
			break;
		}
	}

	public void MakeServerRequestForWorldPlayersList()
	{
		ServerManager.instance.DoRequest(gameObject, "MUsers", "list_users", GetSearchParams(), string.Empty);
	}
	
	public void MUsers_list_users(JSONObject serverData)
	{
		ProcessServerData(serverData);
	}

	public void MakeServerRequestForFriendsList()
	{
		ServerManager.instance.DoRequest(gameObject, "MUsers", "list_friends_unity", GetSearchParams(), string.Empty);
	}

	public void MUsers_list_friends_unity(JSONObject serverData)
	{
		ProcessServerData(serverData);
	}


	Dictionary<string,string> GetSearchParams()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		
		foreach (KeyValuePair<string,string> pair in searchParamsDict) {
			dict.Add(pair.Key, pair.Value);
		}
		
		// Dictionary.Add throws if the search parameters already contain a pages key; working on a
		// copy keeps pages out of searchParamsDict between requests.
		dict.Add("pages", currentPage.ToString());
		
		return dict;		
	}


	public void ProcessServerData(JSONObject serverData)
	{
		// The reply must contain a list field.
		List<JSONObject> playersList = serverData["list"].list;
		// An empty first page clears the table and shows no-results; an empty later page keeps the
		// rows already loaded, and paging stops (Update cleared showNext before asking).
		if (playersList.Count == 0 && currentPage == 1) {
			playersTableScrollView.GetComponent<GeneralTableView>().ClearTableView();
			parentReference.gameObject.SendMessage("ShowNoResultsOutputLabel", true);
		}else if (playersList.Count > 0) {
			parentReference.gameObject.SendMessage("ShowNoResultsOutputLabel", false);

			showNext = false;
			// Any value other than YES leaves paging off.
			if (GetStringForKey(serverData, "show_next").Equals("YES")) {
				showNext = true;
			}

			if (currentPage == 1) {
				cellsRegisteredList.Clear();
				gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(playersList, gameObject);
			}else {
				gameObject.GetComponentInChildren<GeneralTableView>().TableView_AddCells(playersList);
			}
		}
	}
	//server request

	public bool IsAnyUserSelected()
	{
		if (!selectedUserID.Equals("-1")) {
			return true;
		}
		return false;
	}

	public string GetSelectedUserID()
	{
		return selectedUserID;
	}

	public void ResetToDefaultsSelectedUserID()
	{
		selectedUserID = "-1";
	}
	
	public void RegisterCell(GameObject cellObject)
	{
		if (cellObject != null) {
			cellsRegisteredList.Add(cellObject);
		}
	}

	public void CellSelected(string userID)
	{
		// Tapping the already selected user clears the selection.
		if (selectedUserID.Equals(userID)) {
			selectedUserID = "-1";
		}else {
			selectedUserID = userID;
		}
		UpdateCellsSelectedState();
		
		parentReference.gameObject.SendMessage("UserTapOnPlayerCell");
	}

	void UpdateCellsSelectedState()
	{
		foreach (GameObject cellObject in cellsRegisteredList)
		{
			cellObject.GetComponent<TableViewCell_PlayerListType1>().UpdateCellSelectedStateForID(selectedUserID);
		}
	}
}
