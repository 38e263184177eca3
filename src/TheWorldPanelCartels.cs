/*
 * Loads the World's cartel list from MUsers/list_cartels a page at a time: UpdateServerInfo
 * restarts at page 1, and the reply handler replaces the table on page 1 and appends rows on later
 * pages, keeping show_next for paging.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The World's cartels list, a page at a time.
/// </summary>
public class TheWorldPanelCartels : TheWorldSubpanelBase
{
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		currentPage = 1;
		MakeServerRequest();
		tableVerticalSlider.value = 0;
	}

	public override void MakeServerRequest()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("pages", currentPage.ToString());
		ServerManager.instance.DoRequest(gameObject, "MUsers", "list_cartels", parameters, string.Empty, true);
	}

	public void MUsers_list_cartels(JSONObject serverData)
	{
		// Only the exact text "YES" turns on the next page.
		showNext = GetStringForKey(serverData, "show_next").Equals("YES");

		if(currentPage == 1)
		{
			GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(GetListForKey(serverData, "list"));
		}
		else
		{
			GetComponentInChildren<GeneralTableView>().TableView_AddCells(GetListForKey(serverData, "list"));
		}
	}
}
