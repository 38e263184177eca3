/*
 * Shows blocked users in pages of the "list" reply field. Page 1 replaces the table's rows; later
 * pages are appended when Update sees the scroll slider at its end. isLoading and rowsCount keep
 * one request in flight at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class People_BlockedUsers_Panel : GeneralPanel 
{
	public UILabel noDataLabel;
	public UISlider mainTableScrollBar;
	
	private bool isLoading = false;
	private int rowsCount = 0;
	private int currentPage = 1;

	public override string GetPanelTitle()
	{
		return "Blocked Users";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypePeopleBlockedUsers;
	}
	
		
	void Update()
	{
		// Polled each frame. A page with fewer than 25 rows is taken as the last, so scrolling
		// stops loading; isLoading stops repeats in the frames before the reply.
		if(rowsCount >= 25 && mainTableScrollBar.value >= 1 && !isLoading)
		{
			GeneralScript.Log("Load next page");
			isLoading = true;
			currentPage ++;
			ReloadTable();
		}
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{		
		// Back keeps the loaded pages and scroll position; any other open starts again at page 1.
		if(!isBackBtn)
		{
			currentPage = 1;
			ReloadTable();
		}
	}
	
	private void ReloadTable()
	{
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("pages", currentPage.ToString());
		ServerManager.instance.DoRequest(this.gameObject, "MPMBlock", "get_blocked_unity", paramsDict);
		// Zeroed at request time as well, so the 25-row test in Update fails until the reply sets
		// the real count.
		rowsCount = 0;
	}
	
	public void MPMBlock_get_blocked_unity(JSONObject serverData)
	{
		// Example: a page 3 reply with 10 rows is appended, rowsCount becomes 10 and no page 4 is
		// requested.
		if(currentPage == 1)
		{
			this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(GetListForKey(serverData, "list"));
		}
		else
		{
			this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_AddCells(GetListForKey(serverData, "list"));
		}
		isLoading = false;
		if(serverData.HasField("list") && serverData.GetField("list").list != null)
		{
			rowsCount = serverData.GetField("list").list.Count;
		}
		else
		{
			rowsCount = 0;
		}
		
		// The no-data label shows only when the first page is empty; an empty later page leaves the
		// earlier rows and the label as they are.
		if(rowsCount == 0 && currentPage == 1)
		{
			noDataLabel.gameObject.SetActive(true);
		}
		else
		{
			noDataLabel.gameObject.SetActive(false);
		}
	}
}
