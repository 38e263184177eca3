/*
 * Shared actions for inventory rows: trade, sell, equip and unequip. Each button opens a popup
 * with this cell as its popupInterface and tags the popup with an identifier. The popup answer
 * returns to ConfirmButtonClicked, which uses that identifier to choose which message to send to
 * the table owner's game object and which dictionary to send with it. Item rows built for the
 * table popups carry an amount, where "0" stands for all items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_InventoryBase : TableViewCell_General, IPopup {

	/// <summary>
	/// Opens a trade popup titled with the item name. Its result comes back under the identifier
	/// trade.
	/// </summary>
	public void TradeButtonPushed() {
		JSONObject popupData = new JSONObject(JSONObject.Type.OBJECT);
		popupData.AddField("title","Trade " + GetStringForKey(cellDetails,"name"));
		popupData.AddField("value_title","Value/item");
		string body = "To trade " + GetStringForKey(cellDetails,"name") + "s you must enter the values in the fields and select your trade partner. (to send as a gift just enter 0 for item value)";
		popupData.AddField("body",body);
		TradeType1Popup popup = (TradeType1Popup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeTradeType1,popupData,"trade");
		popup.popupInterface = this;
	}
	
	public void SellButtonPushed() {
		// A sell price of 0 asks the player for a price to list on the weapons market. Any other
		// price offers fixed-amount direct sales instead.
		int sellPrice = GetIntegerForKey(cellDetails,"sell");
		if (sellPrice == 0) {
			TextFieldType2Popup popup = (TextFieldType2Popup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeTextFieldType2,new JSONObject(JSONObject.Type.OBJECT),"sell_weapons_market");
			popup.popupInterface = this;
			popup.UpdateTitleLabel("Sell " + GetStringForKey(cellDetails,"name") + " on Weapons Market");
		} else {
			// Example: sell 250 with total_amount 7 gives the rows "Sell 1 … $250", "Sell 5 …s for
			// $1,250" and "Sell ALL …s for $1,750". The 10 row needs at least 10 items.
			JSONObject dataToSend = new JSONObject(JSONObject.Type.ARRAY);
			JSONObject tmpObj = new JSONObject (JSONObject.Type.OBJECT);
			string itemName = GetStringForKey(cellDetails,"name");
			int itemsCount = GetIntegerForKey(cellDetails,"total_amount");
			string tmpString = "Sell 1 " + itemName + " for $" + sellPrice.ToString("n0");
			tmpObj.AddField("text",tmpString);
			tmpObj.AddField("amount","1");
			// tmpObj is reused: each row is added as a Copy, and tmpObj is cleared before it is
			// refilled.
			dataToSend.Add(tmpObj.Copy());
			if (itemsCount >= 5) {
				tmpObj.Clear();
				tmpString = "Sell 5 " + itemName + "s for $" +(5*sellPrice).ToString("n0");
				tmpObj.AddField("text",tmpString);
				tmpObj.AddField("amount","5");
				dataToSend.Add(tmpObj.Copy());
				if (itemsCount >= 10) {
					tmpObj.Clear();
					tmpString = "Sell 10 " + itemName + "s for $" +(10*sellPrice).ToString("n0");
					tmpObj.AddField("text",tmpString);
					tmpObj.AddField("amount","10");
					dataToSend.Add(tmpObj.Copy());
				}
			}
			tmpObj.Clear();
			// The ALL row's total is count times price in long, so very large totals don't wrap.
			tmpString = "Sell ALL " + itemName + "s for $" +((long)itemsCount*sellPrice).ToString("n0");
			tmpObj.AddField("text",tmpString);
			// The amount "0" marks the ALL row in the direct_sell answer.
			tmpObj.AddField("amount","0");
			dataToSend.Add(tmpObj.Copy());

			TitleWithSimpleTablePopup popup = (TitleWithSimpleTablePopup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeTitleWithSimpleTable,dataToSend,"direct_sell");
			popup.popupInterface = this;
			popup.UpdateTitleLabel("Sell " + GetStringForKey(cellDetails,"name"));
		}

	}
	
	/// <summary>
	/// Offers two choices, one item (amount "1") or all items (amount "0"). The answer comes back
	/// under the identifier equip.
	/// </summary>
	public void EquipButtonPushed() {
		JSONObject dataToSend = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject tmpObj = new JSONObject (JSONObject.Type.OBJECT);
		string itemName = GetStringForKey(cellDetails,"name");
		tmpObj.AddField("text","One " + itemName);
		tmpObj.AddField("amount","1");
		dataToSend.Add(tmpObj.Copy());
		tmpObj.Clear();
		tmpObj.AddField("text","All " + itemName + "s");
		tmpObj.AddField("amount","0");
		dataToSend.Add(tmpObj.Copy());
		TitleWithSimpleTablePopup popup = (TitleWithSimpleTablePopup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeTitleWithSimpleTable,dataToSend,"equip");
		popup.popupInterface = this;
		popup.UpdateTitleLabel("Equip " + GetStringForKey(cellDetails,"name"));
	}

	/// <summary>
	/// Mirrors EquipButtonPushed, with the identifier unequip.
	/// </summary>
	public void UnequipButtonPushed() {
		JSONObject dataToSend = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject tmpObj = new JSONObject (JSONObject.Type.OBJECT);
		string itemName = GetStringForKey(cellDetails,"name");
		tmpObj.AddField("text","One " + itemName);
		tmpObj.AddField("amount","1");
		dataToSend.Add(tmpObj.Copy());
		tmpObj.Clear();
		tmpObj.AddField("text","All " + itemName + "s");
		tmpObj.AddField("amount","0");
		dataToSend.Add(tmpObj.Copy());
		TitleWithSimpleTablePopup popup = (TitleWithSimpleTablePopup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeTitleWithSimpleTable,dataToSend,"unequip");
		popup.popupInterface = this;
		popup.UpdateTitleLabel("Unequip " + GetStringForKey(cellDetails,"name"));
	}
	#region IPopup implementation
	
	/// <summary>
	/// Acts only on OK. Each identifier sends one message through SendMessage on the table owner's
	/// game object. Dictionary.Add throws if a key is already there, and paramsDict indexing throws
	/// KeyNotFoundException if the expected key is absent.
	/// </summary>
	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (okClicked) {
			Dictionary<string,string> tmpDictionary = new Dictionary<string, string>();
			if (sender.identifier == "trade") {
				// For trade, the keys are added to the popup's own paramsDict, which is sent on
				// whole instead of tmpDictionary.
				paramsDict.Add("items_id",GetStringForKey(cellDetails,"id"));
				paramsDict.Add("city","cw");
				tableOwner.gameObject.SendMessage("TradeItemWithData",paramsDict);
			} else if (sender.identifier == "sell_weapons_market") {
				tmpDictionary.Add ("item_id",GetStringForKey(cellDetails,"id"));
				// The market price is whatever text the popup returned under textfield_value.
				tmpDictionary.Add ("price",paramsDict["textfield_value"]);
				tableOwner.gameObject.SendMessage("SellOnMarketWeaponsWithData",tmpDictionary);
			} else if (sender.identifier == "direct_sell") {
				tmpDictionary.Add ("items_id",GetStringForKey(cellDetails,"id"));
				string amount = paramsDict["amount"];
				// Quotes and spaces are stripped, so "\"5\"" becomes 5. A direct sale passes "0"
				// through as the all amount.
				amount = amount.Replace("\"", string.Empty).Trim();
				tmpDictionary.Add ("amount",amount);
				tableOwner.gameObject.SendMessage("DirectSellItemWithData",tmpDictionary);
			} else if (sender.identifier == "equip") {
				tmpDictionary.Add ("items_id",GetStringForKey(cellDetails,"id"));
				string amount = paramsDict["amount"];
				amount = amount.Replace("\"", string.Empty).Trim();
				// An amount of "0" sends the equip-all message without an amount key. Any other
				// amount is sent with the single-equip message.
				if (amount.Equals("0")) {
					tableOwner.gameObject.SendMessage("EquipAllItemsWithData",tmpDictionary);
				} else {
					tmpDictionary.Add ("amount",amount);
					tableOwner.gameObject.SendMessage("EquipItemsWithData",tmpDictionary);
				}
			} else if (sender.identifier == "unequip") {
				tmpDictionary.Add ("items_id",GetStringForKey(cellDetails,"id"));
				string amount = paramsDict["amount"];
				amount = amount.Replace("\"", string.Empty).Trim();
				// Same split as equip: "0" unequips all, and any other value is sent as an amount.
				if (amount.Equals("0")) {
					tableOwner.gameObject.SendMessage("UnequipAllItemsWithData",tmpDictionary);
				} else {
					tmpDictionary.Add ("amount",amount);
					tableOwner.gameObject.SendMessage("UnequipItemsWithData",tmpDictionary);
				}
			}
		}
	}
	#endregion
}
