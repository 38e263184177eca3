/*
 * Popup for offering one owned item to another player. Showing it requests the tradable item
 * types; the reply builds the top menu and presses its first button. ButtonClicked remembers the
 * type and loads that type's items into the child table. ItemSelected immediately posts trade_item
 * for the tapped item, and the trade reply reloads the same type's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradeItemPopup : GeneralPopup
{
	public GameObject tradeItemTopMenu;
	
	int selectedItemID;
	/// <summary>
	/// Type ID used by ReloadTable after a trade; it stays 0 until a menu button is clicked.
	/// </summary>
	string lastButtonClicked = "0";

	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeTradeItems;
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		popupReceivedData = data;
		ServerManager.instance.DoRequest(gameObject, "MUtils", "list_item_types_trade", null, string.Empty);
		selectedItemID = 0;
	}

	void ReloadTable(string btnID)
	{
		Dictionary<string, string> dictPost = new Dictionary<string, string>();
		dictPost.Add("item_types_id", btnID);
		ServerManager.instance.DoRequest(gameObject, "MUsers", "user_items_by_types", dictPost, string.Empty);
	}
	
	public void MUtils_list_item_types_trade(JSONObject serverData)
	{
		tradeItemTopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, gameObject);
		tradeItemTopMenu.GetComponent<GeneralTopMenu>().PressButton(0);
	}
	
	public void ButtonClicked(string typeID)
	{
		lastButtonClicked = typeID;
		ReloadTable(lastButtonClicked);
	}

	public void MUsers_user_items_by_types(JSONObject serverData)
	{
		// A null list becomes empty, so the table is rebuilt with no rows instead of receiving
		// null.
		if (serverData.list == null) {
			serverData.list = new System.Collections.Generic.List<JSONObject>();
		}

		gameObject.GetComponentInChildren<GeneralTableView>().tableDelegate = gameObject;
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, gameObject);
	}

	public void ItemSelected(TableViewCell_Item_Trade cell)
	{
		Log("Item Selected: "+cell.cellID);
		selectedItemID = int.Parse(cell.cellID);
		
		Dictionary<string, string> dictPost = new Dictionary<string, string>();
		dictPost.Add("receiver_users_id", GetStringForKey(popupReceivedData,"other_player_id"));
		dictPost.Add("items_id", selectedItemID.ToString());
		// The price is sent exactly as typed in the cell's field, without parsing, and the amount
		// is fixed at one.
		dictPost.Add("price_requested", cell.priceTextfield.value);
		dictPost.Add("amount", "1");
		
		ServerManager.instance.DoRequest(gameObject, "MUsers", "trade_item", dictPost, string.Empty);
	}

	public void MUsers_trade_item(JSONObject serverData)
	{
		ReloadTable(lastButtonClicked);
	}
}
