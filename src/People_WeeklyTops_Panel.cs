/*
 * Shows weekly top lists. The first server refresh fetches the menu of list types, and later
 * refreshes re-press the remembered menu entry unless reached by the back button. Pressing an
 * entry records its index and requests that list, whose reply fills the child table.
 */
using UnityEngine;

public class People_WeeklyTops_Panel : GeneralPanel 
{

	public GameObject TopMenu;
	
	private bool topMenuLoaded;
	private int menuSelected;

	void Start()
	{
	}
	
	
	public override string GetPanelTitle()
	{
		return "Weekly Tops";
	}

	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypePeopleWeeklyTops;
	}


	public override  void UpdateServerInfo(bool isBackBtn = false)
	{
		if (!topMenuLoaded)
		{
			// topMenuLoaded is set only when the menu reply arrives, so refreshes before then send
			// the menu request again.
			ServerManager.instance.DoRequest(gameObject, "MAccolades", "menu_unity", null, string.Empty, true);
		}
		else
		{
			if (!isBackBtn)
			{
				TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
			}
			
		}
	}

	public void MAccolades_menu_unity(JSONObject  serverData)
	{
		TopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, gameObject);
		// Pressing menuSelected right after building the menu loads a list at once; it starts at
		// 0.
		TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
		topMenuLoaded = true;
	}
	
	
	public void  ButtonClickedIndex(int index)
	{
		menuSelected = index;
	}
	

	public void  ButtonClicked(string typeID)
	{
		// typeID serves as the action name, and the reply handler is named as MAccolades_list_top.
		ServerManager.instance.DoRequest(gameObject, "MAccolades", typeID, null, "MAccolades_list_top", true);
	}
	
	public void MAccolades_list_top(JSONObject  serverData)
	{
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
	}


}
