/*
 * Shows the users mentored by the player, in pages of the "list" reply field. Page 1 replaces the
 * table's rows and later pages are appended when Update sees the scroll slider at its end.
 * isLoading and rowsCount keep a single request in flight and stop paging after a short page.
 */
using UnityEngine;
using System.Collections.Generic;

public class People_UsersMentored_Panel : GeneralPanel 
{
	public UILabel noDataLabel;
	public UISlider mainTableScrollBar;
	
	/// <summary>
	/// Set when Update requests the next page and cleared by the reply.
	/// </summary>
	private bool isLoading = false;
	private int rowsCount = 0;
	private int currentPage = 1;

	public override string GetPanelTitle()
	{
		return "Users Mentored";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypePeopleUsersMentored;
	}

	
	void Update()
	{
		// Polled each frame. Example: a 25-row page at the slider's end requests page 2; a reply
		// of 24 rows or fewer stops paging.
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
		// Back keeps the loaded pages; any other open reloads from page 1.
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
		ServerManager.instance.DoRequest(this.gameObject, "MUserMentor", "list_mentored_users_unity", paramsDict);
		// Zeroed at request time as well, so Update cannot request another page before this reply
		// arrives.
		rowsCount = 0;
	}
	
	public void MUserMentor_list_mentored_users_unity(JSONObject serverData)
	{
		// Rows and rowsCount both come from the reply's "list" field.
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
