/*
 * Lets the user equip and unequip competition items per item category. The first UpdateServerInfo
 * fetches the categories, builds the top menu from them and presses its first button; later calls
 * only re-request the items of the current category. ButtonClicked stores a category id in
 * activeMenuID and requests that category's items, which fill the table or show the no-data label.
 * Every equip and unequip callback ignores its reply and re-requests the current category.
 * Whole-category actions first open a confirm popup whose result returns in ConfirmButtonClicked,
 * keyed by the popup identifier "equip" or "unequip".
 */
using UnityEngine;
using System.Collections.Generic;

public class PVP_Configuration : GeneralPanel, IPopup 
{
	[HeaderAttribute("PVPConfigurationPanel")]
	public GameObject topMenu;
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;
	public UISlider tableVerticalSlider;
	public GameObject equipUnequipAllContainer;


	/// <summary>
	/// Set once the categories reply arrives, so the category list is fetched only once per panel
	/// instance.
	/// </summary>
	private bool hasTopMenuBeenCreated = false;
	
	/// <summary>
	/// Rows of the current category; set to an empty list, not left as before, when the reply is
	/// JSON null.
	/// </summary>
	public List<JSONObject> tableDataList;
	/// <summary>
	/// Categories from the first reply; GetActiveMenuTitleForID searches it for names in the
	/// confirm text.
	/// </summary>
	public List<JSONObject> topMenuDataList;

	[HeaderAttribute("Don't modify!")]
	private string activeMenuID = "-1";

	public override string GetPanelTitle()
	{
		return "PVP Configuration";
	}

	public override PanelType  GetPanelType()
	{
		return PanelType.PanelTypePVPWeaponsConfiguration;
	}

	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		if(!hasTopMenuBeenCreated)
		{
			ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "list_item_types", null);
		}
		else
		{
			UpdateSelectionDisplayedData();
		}
		
	}
	
	public void MFightCompetitions_list_item_types(JSONObject serverData)
	{
		// Stored before the menu is built, so category titles are available to the confirm popups.
		topMenuDataList = serverData.list;
		hasTopMenuBeenCreated = true;
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, this.gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
	}
	
	private void UpdateSelectionDisplayedData()
	{
		Dictionary<string, string> requestParamsDict = new Dictionary<string, string>();
		
		requestParamsDict.Add("item_types_id", activeMenuID);
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "user_items_by_types", requestParamsDict);
	}
	
	public void MFightCompetitions_user_items_by_types(JSONObject serverData)
	{
		// A null reply becomes an empty list so the Count check below can run.
		if(serverData.IsNull)
			tableDataList = new List<JSONObject>();
		else
			tableDataList = serverData.list;

		if(tableDataList.Count>0)
		{
			noDataFoundLabelGO.SetActive(false);
			tableGO.SetActive(true);		
			// activeMenuID is passed as the cell type argument along with the rows.
			this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRefAndCellType(tableDataList, this.gameObject,activeMenuID);
			// The scroll slider goes back to 0 after every reload, including reloads after an
			// equip or unequip.
			tableVerticalSlider.value=0;
		}
		else
		{
			noDataFoundLabelGO.SetActive(true);
			tableGO.SetActive(false);
		}
		//update component active states
		UpdateUIDependingOnActiveSelection();
	}

// Do Equip/Unequip functions
	public void DoEquipAllItems(Dictionary<string, string> serverRequestDict)
	{
		// The request dictionary is passed through unchanged from EquipAllItemsWithData; the other
		// Do methods below do the same for their wrappers.
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "equip_item_all", serverRequestDict);
	}
	public void MFightCompetitions_equip_item_all(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}

	public void DoEquipItems(Dictionary<string, string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "equip_item", serverRequestDict);
	}
	
	public void MFightCompetitions_equip_item(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}

	public void DoUnequipAllItems(Dictionary<string, string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "unequip_item_all", serverRequestDict);
	}
	public void MFightCompetitions_unequip_item_all(JSONObject serverData)
	{
		
		UpdateSelectionDisplayedData();
	}

	public void DoUnequipItems(Dictionary<string, string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "unequip_item", serverRequestDict);
	}
	
	public void MFightCompetitions_unequip_item(JSONObject serverData)
	{
		
		UpdateSelectionDisplayedData();
	}


	/// <summary>
	/// Only ConfirmButtonClicked calls this, after the user confirms.
	/// </summary>
	private void DoEquipAllItemsFromActiveCategory(Dictionary<string, string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "equip_item_type", serverRequestDict);
	}
	public void MFightCompetitions_equip_item_type(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}

	private void DoUnequipAllItemsFromActiveCategory(Dictionary<string, string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "unequip_item_type", serverRequestDict);
	}
	public void MFightCompetitions_unequip_item_type(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	

//GENERAL PANEL FUNCTIONS

	public void ButtonClicked(string typeID)
	{
		// Every menu press reloads, even a press on the category already shown.
		activeMenuID = typeID;
		UpdateSelectionDisplayedData();
	}
	
	private void UpdateUIDependingOnActiveSelection()
	{
	}
	
	/// <summary>
	/// Public entry points that only forward the caller's dictionary to the matching request.
	/// </summary>
	public void EquipAllItemsWithData(Dictionary<string, string> serverRequestDict)
	{
		DoEquipAllItems(serverRequestDict);
	}
	
	public void EquipItemsWithData(Dictionary<string, string> serverRequestDict)
	{
		DoEquipItems(serverRequestDict);
	}

	public void UnequipAllItemsWithData(Dictionary<string, string> serverRequestDict)
	{
		DoUnequipAllItems(serverRequestDict);
	}
	
	public void UnequipItemsWithData(Dictionary<string, string> serverRequestDict)
	{
		DoUnequipItems(serverRequestDict);
	}
	
	public void EquipAllItemsFromActiveCategory()
	{
		// An id missing from topMenuDataList yields an empty title, so the text reads "from
		// category".
		string confirmString = "Are you sure you want to equip all items from "+GetActiveMenuTitleForID(activeMenuID)+" category ?";
		// The "equip" identifier is what ConfirmButtonClicked matches; setting popupInterface
		// routes the result back here.
		ConfirmPopup tmpConfirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,confirmString,"equip","OK","Cancel","Result");
		tmpConfirmPopup.UpdateTitleLabel("Equip All");
		tmpConfirmPopup.popupInterface=this;
	}
	
	public void UnequipAllItemsFromActiveCategory()
	{
		string confirmString = "Are you sure you want to unequip all items from "+GetActiveMenuTitleForID(activeMenuID)+" category ?";
		ConfirmPopup tmpConfirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,confirmString,"unequip","OK","Cancel","Result");
		tmpConfirmPopup.UpdateTitleLabel("Unequip All");
		tmpConfirmPopup.popupInterface=this;
	}

	private string GetActiveMenuTitleForID(string tmpID)
	{
		string returnString = string.Empty;
		// The loop does not stop at a match, so with duplicate ids the last matching name is used.
		foreach(JSONObject tmpJson in topMenuDataList)
		{
			if(GetStringForKey(tmpJson,"id").Equals(tmpID))
			{
				returnString = GetStringForKey(tmpJson,"name");
			}
		}
		return returnString;
	}
	
	/// <summary>
	/// Cancel sends nothing, and the popup's own paramsDict is ignored; the request carries only
	/// the current category id.
	/// </summary>
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict) 
	{
		Dictionary<string, string> requestParamsDict = new Dictionary<string, string>();
		if(okClicked)
		{
			if(sender.identifier == "equip")
			{
				requestParamsDict.Add("item_types_id", activeMenuID);		
				DoEquipAllItemsFromActiveCategory(requestParamsDict);
			}
			else if(sender.identifier == "unequip")
			{
				requestParamsDict.Add("item_types_id", activeMenuID);		
				DoUnequipAllItemsFromActiveCategory(requestParamsDict);
			}
		}
	}
}
