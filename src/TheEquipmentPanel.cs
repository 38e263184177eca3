/*
 * Shows equipment items by item type. The first refresh loads the types into the top menu, and
 * each menu press requests that type's items and fills the table from the reply. The pressed index
 * is remembered, so later refreshes press the same button again instead of reloading the types.
 */
using UnityEngine;
using System.Collections.Generic;


public class TheEquipmentPanel : GeneralPanel
{

	public GameObject TopMenu;
	private bool topMenuLoaded;
	/// <summary>
	/// Index of the last pressed menu button, 0 until one is pressed; it is pressed again on
	/// refresh.
	/// </summary>
	private int menuSelected;
	
	void Start()
	{

	}

	public override string GetPanelTitle()
	{
		return "Equipment";
	}

	public override PanelType GetPanelType()
	{
		return PanelType.PanelTheEquipment;
	}

	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		if(!topMenuLoaded)
		{
			ServerManager.instance.DoRequest(this.gameObject,"MUtils","list_item_types",null,string.Empty,true);
		}
		else
		{
			TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
		}
	}

	public void MUtils_list_item_types(JSONObject serverData)
	{	
		
		TopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData,this.gameObject);
		TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
		
		topMenuLoaded = true;
	}
	
	public void ButtonClicked(string typeID)
	{
		Dictionary<string,string> tempDict = new Dictionary<string, string>();
		tempDict.Add("item_types_id",typeID);
		ServerManager.instance.DoRequest(this.gameObject,"MUtils","list_items_by_type_unity",tempDict,string.Empty,true);
	}
	
	/// <summary>
	/// Only records the index; the item request is made in ButtonClicked.
	/// </summary>
	public void ButtonClickedIndex(int index)
	{
		menuSelected = index;	
	}

	public void MUtils_list_items_by_type_unity(JSONObject serverData)
	{

		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list,this.gameObject);	
		
	}
}
