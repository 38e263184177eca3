/*
 * Popup for sending a stored commodity to another player. Showing it requests the user's storage
 * and resets the selection with Send disabled. The storage reply fills the child table with this
 * object as delegate. CommoditySelected records the cell's ID and enables Send, and
 * DoTradeCommodity validates the entered numbers before posting trade_commodities. The trade reply
 * closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradeCommoditiesPopup : GeneralPopup
{
	public UILabel tradeCommodityInfoLabel;
	public UIButton sendButton;

	int selectedCommodityID;

	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeTradeCommodities;
	}

	public override void UpdatePopup(JSONObject data)
	{
		popupReceivedData = data;
		ServerManager.instance.DoRequest(gameObject, "MUsers", "view_storage", null, string.Empty);

		tradeCommodityInfoLabel.text = "First select the commodity you want to trade.";
		selectedCommodityID = 0;
		DisableButton(sendButton);
	}

	public void MUsers_view_storage(JSONObject serverData)
	{	
		gameObject.GetComponentInChildren<GeneralTableView>().tableDelegate = gameObject;
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
	}

	public void CommoditySelected(TableViewCell_Commodities cell)
	{		
		Log("Commodity Selected: "+cell.cellID);
		// cellID must be an integer string, because int.Parse throws otherwise.
		selectedCommodityID = int.Parse(cell.cellID);
		// popupReceivedData supplies nickname here and other_player_id for the trade request.
		tradeCommodityInfoLabel.text = "To send " + cell.titleText.text + " to " + GetStringForKey(popupReceivedData, "nickname") + " enter quantity and price/unit. (enter 0 for price to send as a gift)";
		EnableButton(sendButton);
	}

	public void DoTradeCommodity(string qty, string price)
	{
		int intPrice = 0;
		int intQty = 0;
		
		// Quantity is checked first, so when both fields are invalid only the quantity message
		// shows; a price of 0 is accepted, which the info text calls a gift.
		if (!int.TryParse(qty, out intQty)) {
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "Invalid quantity value.","default","OK","Cancel","Result");
		}else if (!int.TryParse(price, out intPrice)) {
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "Invalid price value.","default","OK","Cancel","Result");
		}else {
			Dictionary<string, string> dictPost = new Dictionary<string, string>();
			dictPost.Add("receiver_users_id", GetStringForKey(popupReceivedData,"other_player_id"));
			dictPost.Add("commodities_id", selectedCommodityID.ToString());
			dictPost.Add("price_requested", intPrice.ToString());
			dictPost.Add("amount", intQty.ToString());
			
			ServerManager.instance.DoRequest(gameObject, "MUsers", "trade_commodities", dictPost, string.Empty);
		}
	}
	
	public void OnCloseTradeCommodityPanelPressed()
	{
		HidePopup();
	}

	public void MUsers_trade_commodities(JSONObject serverData)
	{
		OnCloseTradeCommodityPanelPressed();
	}
}
