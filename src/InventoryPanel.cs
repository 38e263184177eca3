/*
 * Lists the player's items one category at a time and runs the item actions. The first refresh
 * loads the item types into the top menu and presses its first button. Each category choice then
 * requests that type's items into the table. Trade, sell, equip and unequip requests arrive from
 * table cells or from confirm popups. Each reply reloads the current category, so the table and
 * the equip/unequip-all bar always follow the server's state.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class InventoryPanel : GeneralPanel, IPopup
{
	[Header("InventoryPanel")]
	public GameObject topMenu;
	public GameObject noDataFoundLabelGO;
	public GameObject tableGO;
	public UISlider tableVerticalSlider;
	public GameObject equipUnequipAllContainer;

	[Header("Don't modify!")]
	private string activeMenuID = "-1";
	/// <summary>
	/// Set once the types have loaded, so later refreshes reload only the current category instead
	/// of rebuilding the menu.
	/// </summary>
	private bool hasTopMenuBeenCreated;
	
	/// <summary>
	/// Items of the current category from the latest reply. A null reply becomes an empty list, so
	/// this is not null after the first reply.
	/// </summary>
	public List<JSONObject> tableDataList;
	/// <summary>
	/// Item types from list_item_types, used to look up category names for the confirm messages.
	/// </summary>
	public List<JSONObject> topMenuDataList;
	
	
	public override string GetPanelTitle()
	{
		return "Inventory";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeInventory;
	}
	
	/// <summary>
	/// The first call builds the menu. Later calls, for example on returning to the panel, keep the
	/// selected category and just refetch its items.
	/// </summary>
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		if(hasTopMenuBeenCreated == false){
			ServerManager.instance.DoRequest(this.gameObject,"MUtils","list_item_types",null,string.Empty,true);
		}
		else{
			UpdateSelectionDisplayedData();
		}
	}
	
	public void MUtils_list_item_types(JSONObject serverData)
	{
		topMenuDataList = serverData.list;
		hasTopMenuBeenCreated = true;
		// Builds the buttons from the reply, then presses the first one so a category is selected
		// without user input.
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData,this.gameObject);
		
		//select first menu

		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
	}
	
	/// <summary>
	/// Every action reply below calls this, so after any change the table shows what the server
	/// holds for the current category.
	/// </summary>
	private void UpdateSelectionDisplayedData()
	{
		Dictionary<string,string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("item_types_id",activeMenuID);
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","user_items_by_types",paramsDict,string.Empty,true);
	}
	
	public void MUsers_user_items_by_types(JSONObject serverData)
	{
		// A null reply means the category is empty. Turning it into an empty list keeps the Count
		// checks here and in UpdateUIDependingOnActiveSelection valid.
		if(serverData.IsNull){
			tableDataList = new List<JSONObject>();
		}
		else{
			tableDataList = serverData.list;
		}

		if(tableDataList.Count > 0){
			noDataFoundLabelGO.SetActive(false);
			tableGO.SetActive(true);
			this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRefAndCellType(tableDataList,this.gameObject,activeMenuID);
			// Scrolls back to the top for the new rows.
			tableVerticalSlider.value = 0f;
		}
		else{
			noDataFoundLabelGO.SetActive(true);
			tableGO.SetActive(false);
		}
		
		// Must run after tableDataList is set, because it checks the list's count.
		UpdateUIDependingOnActiveSelection();
	}
	
	
	/// <summary>
	/// Each Do method sends its dictionary as the parameters of one server event. Each matching
	/// reply handler ignores the payload and reloads the current category.
	/// </summary>
	public void DoTradeItem(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","trade_item",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_trade_item(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	public void DoSellItemOnWeaponsMarket(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MWeaponsMarketplace","place_item_on_market",serverRequestDict,string.Empty,true);
	}
	
	public void MWeaponsMarketplace_place_item_on_market(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	public void DoDirectItemSell(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","sell_item",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_sell_item(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	public void DoEquipAllItems(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","equip_item_all",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_equip_item_all(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	public void DoEquipItems(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","equip_item",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_equip_item(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	public void DoUnequipAllItems(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","unequip_item_all",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_unequip_item_all(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	public void DoUnequipItems(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","unequip_item",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_unequip_item(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	/// <summary>
	/// Reached only through ConfirmButtonClicked, with item_types_id set to the active category.
	/// </summary>
	void DoEquipAllItemsFromActiveCategory(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","equip_item_type",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_equip_item_type(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	void DoUnequipAllItemsFromActiveCategory(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","unequip_item_type",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_unequip_item_type(JSONObject serverData)
	{
		UpdateSelectionDisplayedData();
	}
	
	
	/// <summary>
	/// Called for a top menu press. It stores the type id so later refreshes and equip-all actions
	/// target that category.
	/// </summary>
	public void ButtonClicked(string typeID)
	{
		activeMenuID = typeID;
		UpdateSelectionDisplayedData();
	}
	
	/// <summary>
	/// Starts from the layout with the equip/unequip-all bar shown. It hides the bar for categories
	/// "3" and "4" and for empty lists, and the table's bottom anchor moves from 30 to 20 so the
	/// table takes the freed space.
	/// </summary>
	void UpdateUIDependingOnActiveSelection()
	{
		equipUnequipAllContainer.SetActive(true);
		tableGO.GetComponent<UIPanel>().bottomAnchor.absolute = 30;


		if( activeMenuID.Equals("3") ||			// "3" aka Defites and Hustlers do not have Equip/Unequip all options
		   activeMenuID.Equals("4") ||			// "4" aka Other Goodies do not have Equip/Unequip all options
		   tableDataList.Count == 0){			// Do not display no items in this category
		
			equipUnequipAllContainer.SetActive(false);
			tableGO.GetComponent<UIPanel>().bottomAnchor.absolute = 20;
		}
	}


	#region Table Delegate Methods

	
	/// <summary>
	/// Entry points called by table cells with a ready request dictionary. Each forwards it
	/// unchanged to the matching Do method.
	/// </summary>
	public void TradeItemWithData(Dictionary<string,string> serverRequestDict)
	{
		DoTradeItem(serverRequestDict);
	}
	
	public void SellOnMarketWeaponsWithData(Dictionary<string,string> serverRequestDict)
	{
		DoSellItemOnWeaponsMarket(serverRequestDict);
	}
	
	public void DirectSellItemWithData(Dictionary<string,string> serverRequestDict)
	{
		DoDirectItemSell(serverRequestDict);
	}
	
	public void EquipAllItemsWithData(Dictionary<string,string> serverRequestDict)
	{
		DoEquipAllItems(serverRequestDict);
	}
	
	public void EquipItemsWithData(Dictionary<string,string> serverRequestDict)
	{
		DoEquipItems(serverRequestDict);
	}
	
	public void UnequipAllItemsWithData(Dictionary<string,string> serverRequestDict)
	{
		DoUnequipAllItems(serverRequestDict);
	}
	
	public void UnequipItemsWithData(Dictionary<string,string> serverRequestDict)
	{
		DoUnequipItems(serverRequestDict);
	}
	

	#endregion



	#region Popup Delegate
	
	public void EquipAllItemsFromActiveCategory()
	{
		// The category name comes from GetActiveMenuTitleForID. If the id is not among the loaded
		// types, the name is empty and the message reads "from  category".
		string displayedAlertMessage = "Are you sure you want to equip all items from " + GetActiveMenuTitleForID(activeMenuID) + " category ?";

		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,displayedAlertMessage, "equip", "OK", "Cancel", "Result");
		confirmPopup.UpdateTitleLabel("Equip All");
		confirmPopup.popupInterface = this;
	}
	
	public void UnequipAllItemsFromActiveCategory()
	{
		string displayedAlertMessage = "Are you sure you want to unequip all items from " + GetActiveMenuTitleForID(activeMenuID) + " category ?";
		
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,displayedAlertMessage, "unequip", "OK", "Cancel", "Result");
		confirmPopup.UpdateTitleLabel("Unequip All");
		confirmPopup.popupInterface = this;
	}
	
	/// <summary>
	/// Scans all types and returns the name of the last one whose id equals tmpID, or an empty
	/// string when none matches. Example: with one type {id "1", name "Guns"} and tmpID "1", it
	/// returns "Guns".
	/// </summary>
	string GetActiveMenuTitleForID(string tmpID)
	{		
		string returnString = string.Empty;
		
		foreach(JSONObject tmpJSON in topMenuDataList)
		{
			if(GetStringForKey(tmpJSON,"id").Equals(tmpID)){
				returnString = GetStringForKey(tmpJSON,"name");
			}
		}
		
		return returnString;
	}
	
	
	/// <summary>
	/// The identifiers "equip" and "unequip" match the popups opened above. Both send only the
	/// active category's item_types_id, and Cancel sends nothing.
	/// </summary>
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string,string> paramsDict)
	{
		Dictionary<string,string> tempDict = new Dictionary<string, string>();
		
		if(okClicked)
		{
			if(sender.identifier =="equip")
			{
				tempDict.Add("item_types_id",activeMenuID);
				DoEquipAllItemsFromActiveCategory(tempDict);
			}
			else if(sender.identifier =="unequip")
			{
				tempDict.Add("item_types_id",activeMenuID);
				DoUnequipAllItemsFromActiveCategory(tempDict);
			}
		}  
	}    
	#endregion
}
