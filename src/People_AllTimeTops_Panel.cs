/*
 * Loads the ranking submenus once and builds the top menu from them, then each menu button
 * requests a ranking by its id and the rows fill the table. menuSelected remembers the last
 * pressed index, so a later non-back open presses the same tab again.
 */
using UnityEngine;

public class People_AllTimeTops_Panel : GeneralPanel {

	public GameObject TopMenu;
	private bool topMenuLoaded = false;
	private int menuSelected = 0;

	void Start () {
		
	}	
	
	public override string GetPanelTitle()
	{
		return "All Time Tops";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypePeopleAllTimeTops;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		if(!topMenuLoaded)
		{
			ServerManager.instance.DoRequest(this.gameObject, "MTops", "top_users_submenus", null);
		}
		else
		{
			// Coming back keeps the table as it was without a new request.
			if(!isBackBtn)
			{
				TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
			}
		}
	}
		
	public void MTops_top_users_submenus(JSONObject serverData)
	{
		TopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, this.gameObject);
		TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
		topMenuLoaded = true;
	}
	
	public void ButtonClicked(string typeID)
	{
		// The button id is used as the MTops action name, and every tab's reply goes to
		// MTops_list_top, named in the last argument.
		ServerManager.instance.DoRequest(this.gameObject, "MTops", typeID, null, "MTops_list_top");
	}
	
	public void ButtonClickedIndex(int index)
	{
		// Only records the index; the request itself comes from ButtonClicked.
		menuSelected = index;
	}
	
	public void MTops_list_top(JSONObject serverData)
	{
		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.GetField("list").list);
	}	
}
