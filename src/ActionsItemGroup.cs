/*
 * Shows one required item from a server JSON entry and lets the player act on it. UpdateUIAndData
 * stores the entry and a delegate object, works out counts and a status, then sets the texture,
 * background, label colour and the "x<required>" text. A tap on the overlay opens the popup that
 * matches the status and registers this object as its IPopup. The popup's confirmation comes back
 * to ConfirmButtonClicked, which turns the status into buy and equip amounts and sends them to the
 * delegate's BuyAndOrEquipItems.
 */
using UnityEngine;

public class ActionsItemGroup : GeneralScript, IDownloadImage, IPopup {

	public UITexture imageTexture;
	public UISprite backgroundSprite;
	public UILabel itemsNeededLabel;

	JSONObject groupData;
	GameObject delegateRef;

	string itemID;
	
	[Header("Don't modify - Read Only")]
	public int equippedItems;
	public int requiredItems;
	public int unequippedItems;
	public int neededToBeEquipped;
	public ActionsItemStatus itemStatus;

	public void UpdateUIAndData(JSONObject newData, GameObject newDelegate)
	{
		delegateRef = newDelegate;
		groupData = newData;

		// Status must be computed first because UpdateUI reads itemStatus to choose the sprite and
		// the label colour.
		UpdateItemStatus();
		UpdateUI();
		UpdateData();
	}

	void UpdateUI()
	{
		// update item texture
		string imageURL = GetStringForKey(groupData, "item_image");
		imageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this, false, "default");	// empty image will be returned if the image is not available, AND the image will be loaded

		// update background and items needed label color
		if(itemStatus == ActionsItemStatus.ItemStatusOK)
		{
			backgroundSprite.spriteName = "icon_bg";
			itemsNeededLabel.color = Color.black;
		}
		else
		{
			backgroundSprite.spriteName = "no_item_bg";
			itemsNeededLabel.color = Color.white;
		}
	}

	void UpdateData()
	{
		itemID = GetStringForKey(groupData, "item_id");
		itemsNeededLabel.text = "x" + GetStringForKey(groupData, "required");
	}

	void UpdateItemStatus()
	{
		equippedItems = GetIntegerForKey(groupData, "equiped");
		requiredItems = GetIntegerForKey(groupData, "required");
		// "total" counts the equipped items too, so they are subtracted to get the spare ones.
		unequippedItems = GetIntegerForKey(groupData, "total") - equippedItems;
		neededToBeEquipped = requiredItems - equippedItems;

		// Example: equiped 1, required 4, total 3 gives unequipped 2 and needed 3; since 3 > 2 and
		// 2 > 0, the result is ItemStatusBuyAndEquip. With total 4 instead, needed 3 ≤ unequipped
		// 3, so the result is ItemStatusEquip.
		if(equippedItems >= requiredItems)
		{
			itemStatus = ActionsItemStatus.ItemStatusOK;
		}
		else if (equippedItems < requiredItems && neededToBeEquipped <= unequippedItems)
		{
			itemStatus = ActionsItemStatus.ItemStatusEquip;
		}
		else if (equippedItems < requiredItems && unequippedItems == 0)
		{
			itemStatus = ActionsItemStatus.ItemStatusBuyAndEquip; 	// no unequipped items - player must buy equip all
		}
		else if (equippedItems < requiredItems && neededToBeEquipped > unequippedItems && unequippedItems > 0)
		{
			itemStatus = ActionsItemStatus.ItemStatusBuyAndEquip; 	// not enough unequipped items to satisfy the need - player must buy equip some and equip some
		} 
	}

	public void OverlayButtonPushed()
	{
		Log("Overlay Button Pushed");
		switch (itemStatus) {
			case ActionsItemStatus.ItemStatusOK:
				PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, groupData);
				break;
			case ActionsItemStatus.ItemStatusBuy:
				BuyItemsType1Popup buyItemPopup = (BuyItemsType1Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyItemsType1, groupData, "buy");
				// Registering this object routes the popup's OK or cancel back to
				// ConfirmButtonClicked. The identifier passed to ShowPopup tells that method which
				// case applied.
				buyItemPopup.popupInterface = this;
				break;
			case ActionsItemStatus.ItemStatusEquip:
				EquipItemsType1Popup equipItemPopup = (EquipItemsType1Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeEquipItemsType1, groupData, "equip");
				equipItemPopup.popupInterface = this;
				break;
			case ActionsItemStatus.ItemStatusBuyAndEquip:
				BuyAndEquipItemsType1Popup buyAndEquipItemPopup = (BuyAndEquipItemsType1Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyAndEquipItemsType1, groupData, "buy_equip");
				buyAndEquipItemPopup.popupInterface = this;
				break;
			default:
				break;
		}
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, System.Collections.Generic.Dictionary<string, string> paramsDict)
	{
		int buyAmount = 0;		
		int equipAmount = 0;

		// On cancel both amounts stay 0, and the message below is still sent with those zeros.
		if(okClicked)
		{	
			if(sender.identifier == "buy")
			{
				buyAmount = requiredItems - equippedItems;
			}
			else if(sender.identifier == "equip")
			{
				equipAmount = requiredItems - equippedItems;
			}
			else if(sender.identifier == "buy_equip")
			{
				equipAmount = requiredItems - equippedItems;
				// Buys only the shortfall that the spare items cannot cover. With required 4,
				// equipped 1 and unequipped 2, it equips 3 and buys 1.
				buyAmount = (requiredItems - equippedItems) - unequippedItems;				
			}
		}

		JSONObject paramsJSON = new JSONObject();
		paramsJSON.AddField("item_id", itemID);
		paramsJSON.AddField("buy_amount", buyAmount);
		paramsJSON.AddField("equip_amount", equipAmount);
		
		// SendMessage calls BuyAndOrEquipItems on the delegate's components, such as
		// TheActionSubPanel, which posts the request to the server.
		delegateRef.SendMessage("BuyAndOrEquipItems", paramsJSON);
	}

	// IDownloadImage
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		// Reached because GetImage was given this object; it replaces the placeholder texture once
		// the download finishes.
		imageTexture.mainTexture = tmpTexture;
	}
}
