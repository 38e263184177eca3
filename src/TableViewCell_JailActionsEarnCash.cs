/*
 * Fills a jail-action table row from one server JSON object: a cash range, a crew icon, and a set
 * of item and commodity slot groups placed in the inspector, bound to the "action_items" and
 * "action_commodities" arrays. Each nested group works out its own status from its row, picks its
 * background and label colour, and opens a buy, equip or marketplace popup when its overlay button
 * is pressed. The cell is the groups' shared delegate. Popup confirmations and image downloads
 * arrive at the cell and are passed to every group, and each group reacts only to its own popup
 * identifier or download key. Groups get their data and their reference to the cell in UpdateCell,
 * so the button handlers rely on it having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_JailActionsEarnCash : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_JailActionsEarnCash")]
	public UILabel cashEarningMargineLbl;

	public UISprite crewRequirementsIcon;

	/// <summary>
	/// Slot groups set in the inspector; their count caps how many server entries can be shown,
	/// since extra entries are never displayed.
	/// </summary>
	public List<ActionItemGroup> actionItemsGroupList;
	public List<ActionCommodityGroup> actionCommoditiesGroupList;

	/// <summary>
	/// Rebuilt on every UpdateCell and read only by ShowActiveItemGroups and
	/// ShowActiveCommodityGroups.
	/// </summary>
	private List<JSONObject> serverItemsList;
	private List<JSONObject> serverCommoditiesList;
	// One blank texture for every slot without an image, so none is made per update.
	private static Texture2D blankTexture;

	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		cellDetails = serverInfo;
		UpdateLabels();
		UpdateIcons();
		// The lists must be read before the two Show calls below, because those methods loop over
		// them.
		serverItemsList = GetListForKey(serverInfo, "action_items");
		serverCommoditiesList = GetListForKey(serverInfo, "action_commodities");
		ShowActiveItemGroups();
		ShowActiveCommodityGroups();
	}

	private void UpdateLabels()
	{
		int cashEarning = GetIntegerForKey(cellDetails, "action_cash");
		
		// The range is 70% to 130% of action_cash, truncated toward zero by the int cast. For
		// example, 1000 gives "$700 - $1,300" under a culture that groups digits with commas, and
		// 0 gives "$0 - $0".
		int cashEarningMin = (int)((float) cashEarning * 0.7F);
		int cashEarningMax = (int)((float) cashEarning * 1.3F);

		cashEarningMargineLbl.text = "$" + cashEarningMin.ToString("n0") + " - $" + cashEarningMax.ToString("n0");
	}

	private void UpdateIcons()
	{
		int crewRequired = GetIntegerForKey(cellDetails, "crew_required");
		// Only exactly zero shows the no-crew icon; any other value, negative included, shows the
		// crew icon.
		if(crewRequired == 0)
		{
			crewRequirementsIcon.spriteName = "no_crew_icon";
		}
		else
		{
			crewRequirementsIcon.spriteName = "crew_icon";
		}
	}

	public void UpdateImageTexture(string imageName, UITexture imageTexture, string iDownloadKey)
	{
		// The key passed here is the one each group's ImageLoaded later compares with, so a
		// finished download reaches only the slot that asked for it.
		imageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, false, iDownloadKey);
	}

	private void ShowActiveItemGroups()
	{
		// groupsNeeded is the smaller of the server count and the slot count. With 5 server items
		// and 3 slots, slots 0 to 2 are shown and the last two items are dropped. With 1 item and
		// 3 slots, only slot 0 is shown and slots 1 and 2 are hidden.
		int groupsNeeded = serverItemsList.Count;
		if(actionItemsGroupList.Count < serverItemsList.Count)
		{
			groupsNeeded = actionItemsGroupList.Count;
		}

		//make needed groups active
		for(int i = 0; i < groupsNeeded; i++)
		{
			ActionItemGroup itemGroup = actionItemsGroupList[i];
			itemGroup.ShowGroup(true);
			itemGroup.UpdateUIAndData(serverItemsList[i], this);
		}
		
		//make the other groups inactive
		for(int i = groupsNeeded; i < actionItemsGroupList.Count; i++)
		{
			ActionItemGroup itemGroup =  actionItemsGroupList[i];
			itemGroup.ShowGroup(false);
		}
	}

	private void ShowActiveCommodityGroups()
	{
		// Same clamping as for items: the smaller of the two counts is bound, and the remaining
		// slots are hidden.
		int groupsNeeded = serverCommoditiesList.Count;
		if(actionCommoditiesGroupList.Count < serverCommoditiesList.Count)
		{
			groupsNeeded = actionCommoditiesGroupList.Count;
		}
		
		//make needed groups active
		for(int i = 0; i < groupsNeeded; i++)
		{
			ActionCommodityGroup commodityGroup = actionCommoditiesGroupList[i];
			commodityGroup.ShowGroup(true);
			commodityGroup.UpdateUIAndData(serverCommoditiesList[i], this);
		}
		
		//make the other groups inactive
		for(int i = groupsNeeded; i < actionCommoditiesGroupList.Count; i++)
		{
			ActionCommodityGroup commodityGroup =  actionCommoditiesGroupList[i];
			commodityGroup.ShowGroup(false);
		}
	}

//ITEM DELEGATES
	public void DoActionButtonPushed()
	{
		// SendMessage calls the method of that name on every component of the owner's GameObject,
		// passing the action id as a string.
		tableOwner.SendMessage("DoJailActionButtonPushed", GetStringForKey(cellDetails, "action_id"));
	}

	public void ActionItemsGroupOverlayButtonPushed(UIButton pushedButton)
	{
		// Every group receives the pressed button, but only the group whose own overlayButton
		// matches it responds.
		foreach (ActionItemGroup itemGroup in actionItemsGroupList)
		{
			itemGroup.OverlayButtonPushed(pushedButton);
		}
	}

	public void ActionCommoditiesGroupOverlayButtonPushed(UIButton pushedButton)
	{
		foreach (ActionCommodityGroup commodityGroup in actionCommoditiesGroupList)
		{
			commodityGroup.OverlayButtonPushed(pushedButton);
		}
	}

	/// <summary>
	/// Item groups reach this through SendMessage on the cell, and it relays their request JSON to
	/// the table owner unchanged.
	/// </summary>
	public void BuyAndOrEquipItems(JSONObject requestData)
	{
		tableOwner.SendMessage("BuyAndOrEquipItems", requestData);
	}

	public void ShowMarketplace()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCommoditiesMarketplace, null);
	}

	/// <summary>
	/// One download reply goes to all groups of both kinds; only the group whose iDownloadKey
	/// equals the identifier takes the texture.
	/// </summary>
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		foreach (ActionItemGroup itemGroup in actionItemsGroupList)
		{
			itemGroup.ImageLoaded(tmpTexture, identifier);
		}
		foreach (ActionCommodityGroup commodityGroup in actionCommoditiesGroupList)
		{
			commodityGroup.ImageLoaded(tmpTexture, identifier);
		}
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		// A cancel does nothing. On OK, the popup's identifier, such as "buy_42", is offered to
		// every group, and only the group that built that identifier acts on it.
		if(okClicked)
		{
			foreach (ActionItemGroup itemGroup in actionItemsGroupList)
			{
				itemGroup.IPopupConfirmButtonClicked(sender.identifier);
			}
			foreach (ActionCommodityGroup commodityGroup in actionCommoditiesGroupList)
			{
				commodityGroup.IPopupConfirmButtonClicked(sender.identifier);
			}
		}
	}

	[System.Serializable]
	public class ActionItemGroup
	{
		public GameObject groupContainerGO;
		public UITexture imageTexture;
		public UISprite backgroundSprite;
		public UILabel itemsNeededLabel;
		public UIButton overlayButton;
		private JSONObject groupDataJSON;
		private TableViewCell_JailActionsEarnCash delegateRef;
		private string itemID;
		
		[Header("Don't modify - Read Only")]
		public int equippedItems;
		public int requiredItems;
		public int unequippedItems;
		public int neededToBeEquipped;
		public ActionsItemStatus itemStatus;

		public string iDownloadKey;

		public void ShowGroup(bool showFlag)
		{
			if(showFlag)
			{
				groupContainerGO.SetActive(true);
			}
			else
			{
				groupContainerGO.SetActive(false);
			}
		}

		/// <summary>
		/// The order matters. UpdateData sets itemID, the label and the download key;
		/// UpdateItemStatus sets itemStatus; UpdateUI needs both the key and the status, so it must
		/// come last.
		/// </summary>
		public void UpdateUIAndData(JSONObject newData, TableViewCell_JailActionsEarnCash newDelegate)
		{
			delegateRef = newDelegate;
			groupDataJSON = newData;

			UpdateData();
			UpdateItemStatus();
			UpdateUI();
		}

		private void UpdateUI()
		{
			string imageName = delegateRef.GetStringForKey(groupDataJSON, "item_image");
			if(!delegateRef.IsNullOrEmpty(imageName))
			{
				delegateRef.UpdateImageTexture(imageName, imageTexture, iDownloadKey);
			}
			else
			{
				if(blankTexture == null)
					blankTexture = new Texture2D(1, 1);
				imageTexture.mainTexture = blankTexture;
			}

			// ItemStatusOK gets the normal background with black text; every other status gets the
			// missing-item background with white text.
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

		private void UpdateData()
		{
			itemID = delegateRef.GetStringForKey(groupDataJSON, "item_id");

			// Shows the raw "required" string, so a requirement of 3 reads "x3".
			itemsNeededLabel.text = "x" + delegateRef.GetStringForKey(groupDataJSON, "required");

			// For item id "42" the key is "42_item_image". The suffix keeps it distinct from a
			// commodity key with the same id.
			iDownloadKey = itemID + "_item_image";
		}


		private void UpdateItemStatus()
		{
			// The key is read as "equiped", spelled exactly as the server field.
			equippedItems = delegateRef.GetIntegerForKey(groupDataJSON, "equiped");
			requiredItems = delegateRef.GetIntegerForKey(groupDataJSON, "required");
			unequippedItems = delegateRef.GetIntegerForKey(groupDataJSON, "total") - equippedItems;
			
			neededToBeEquipped = requiredItems - equippedItems;
			
			// Worked cases, each with required 3 and equipped 1, so 2 are still needed. With total
			// 4, unequipped is 3, which covers the 2 needed, giving Equip. With total 1,
			// unequipped is 0, giving BuyAndEquip. With total 2, unequipped is 1, short by one,
			// also giving BuyAndEquip. If total is below equipped, unequipped is negative, no
			// branch matches, and itemStatus keeps its previous value.
			if(equippedItems >=requiredItems)
			{
				itemStatus = ActionsItemStatus.ItemStatusOK;
			}
			else if(equippedItems < requiredItems && neededToBeEquipped <= unequippedItems)
			{
				itemStatus = ActionsItemStatus.ItemStatusEquip;
			}
			else if(equippedItems < requiredItems && unequippedItems == 0)
			{
				itemStatus = ActionsItemStatus.ItemStatusBuyAndEquip;
			}
			else if(equippedItems < requiredItems && neededToBeEquipped > unequippedItems && unequippedItems > 0)
			{
				itemStatus = ActionsItemStatus.ItemStatusBuyAndEquip;
			}
			
		}

		public void OverlayButtonPushed(UIButton activeOverlayButton)
		{
			if(activeOverlayButton == overlayButton)
			{
				switch(itemStatus)
				{
					case ActionsItemStatus.ItemStatusOK:
					{
						// The description popup gets no popupInterface, so no confirmation comes
						// back to this group.
						PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, groupDataJSON, "default");
						break;
					}
					case ActionsItemStatus.ItemStatusBuy:
					{
						// The identifier "buy_" + itemID ties the confirmation to this group.
						// Setting popupInterface to the cell routes OK through the cell's
						// ConfirmButtonClicked.
						BuyItemsType1Popup buyPopup = (BuyItemsType1Popup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyItemsType1, groupDataJSON, "buy_" + itemID);
						buyPopup.popupInterface = delegateRef;
						break;
					}
					case ActionsItemStatus.ItemStatusEquip:
					{
						EquipItemsType1Popup equipPopup = (EquipItemsType1Popup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeEquipItemsType1, groupDataJSON, "equip_" + itemID);
						equipPopup.popupInterface = delegateRef;
						break;
					}
					case ActionsItemStatus.ItemStatusBuyAndEquip:
					{
						BuyAndEquipItemsType1Popup buyEquipPopup = (BuyAndEquipItemsType1Popup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyAndEquipItemsType1, groupDataJSON, "buy_equip_" + itemID);
						buyEquipPopup.popupInterface = delegateRef;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Trace with required 3, equipped 1 and unequipped 1. "buy_" sends buy 2 and equip 0.
		/// "equip_" sends buy 0 and equip 2. "buy_equip_" sends equip 2 and buy 1, which buys only
		/// what storage lacks. A group in OK status ignores every identifier.
		/// </summary>
		public void IPopupConfirmButtonClicked(string identifier)
		{
			if(itemStatus != ActionsItemStatus.ItemStatusOK)
			{
				int buyAmount = 0;
				int equipAmount = 0;
				
				if(identifier == "buy_" + itemID)
				{
					buyAmount = requiredItems - equippedItems;
					BuyAndOrEquipItems(buyAmount.ToString(), equipAmount.ToString());
				}
				else if(identifier == "equip_" + itemID)
				{
					equipAmount = requiredItems - equippedItems;
					
					BuyAndOrEquipItems(buyAmount.ToString(), equipAmount.ToString());
				}
				else if(identifier == "buy_equip_" + itemID)
				{
					equipAmount = requiredItems - equippedItems;
					buyAmount = requiredItems - equippedItems - unequippedItems;
					
					BuyAndOrEquipItems(buyAmount.ToString(), equipAmount.ToString());
				}
			}
		}

		private void BuyAndOrEquipItems(string toBuyItems, string toEquipItems)
		{
			// The amounts are sent as strings. SendMessage on the cell invokes the cell's
			// BuyAndOrEquipItems, which passes the request on to the table owner.
			JSONObject requestData = new JSONObject();
			requestData.AddField("item_id", itemID);
			requestData.AddField("buy_amount", toBuyItems);
			requestData.AddField("equip_amount", toEquipItems);
			delegateRef.SendMessage("BuyAndOrEquipItems", requestData);
		}

		public void ImageLoaded(Texture2D tmpTexture, string identifier)
		{
			// The cell passes every download to every group, so this key check is what keeps one
			// slot from showing another slot's image.
			if(identifier.Equals(iDownloadKey))
			{
				imageTexture.mainTexture = tmpTexture;
			}
		}
	}

	[System.Serializable]
	public class ActionCommodityGroup
	{
		public GameObject groupContainerGO;
		public UITexture imageTexture;
		public UISprite backgroundSprite;
		public UILabel neededLabel;
		public UIButton overlayButton;
		private JSONObject groupDataJSON;
		private JSONObject commodityDataJSON;
		private TableViewCell_JailActionsEarnCash delegateRef;
		private string commodityID;
		
		[Header("Don't modify - Read Only")]
		public int commoditiesOwn;
		public int requiredCommodity;
		public ActionsCommodityStatus commodityStatus;
		
		public string iDownloadKey;
		
		public void ShowGroup(bool showFlag)
		{
			if(showFlag)
			{
				groupContainerGO.SetActive(true);
			}
			else
			{
				groupContainerGO.SetActive(false);
			}
		}
		
		public void UpdateUIAndData(JSONObject newData, TableViewCell_JailActionsEarnCash newDelegate)
		{
			delegateRef = newDelegate;
			groupDataJSON = newData.Copy();
			// The looked-up commodity must be in place before UpdateData and UpdateUI, which read
			// its "id", "image" and "name".
			commodityDataJSON = GameManager.instance.GetCommodity(delegateRef.GetIntegerForKey(groupDataJSON, "commodities_id"));
			
			UpdateData();
			UpdateCommodityStatus();
			UpdateUI();
		}
		
		private void UpdateUI()
		{
			string imageName = delegateRef.GetStringForKey(commodityDataJSON, "image");
			if(!delegateRef.IsNullOrEmpty(imageName))
			{
				delegateRef.UpdateImageTexture(imageName, imageTexture, iDownloadKey);
			}
			else
			{
				if(blankTexture == null)
					blankTexture = new Texture2D(1, 1);
				imageTexture.mainTexture = blankTexture;
			}
			
			// OK shows green text on the normal background; Buy shows red text on the missing-item
			// background.
			if(commodityStatus == ActionsCommodityStatus.ActionsCommodityStatusOK)
			{
				backgroundSprite.spriteName = "icon_bg";
				neededLabel.color = Color.green;
			}
			else
			{
				backgroundSprite.spriteName = "no_item_bg";
				neededLabel.color = Color.red;
			}
		}
		
		private void UpdateData()
		{
			commodityID = delegateRef.GetStringForKey(commodityDataJSON, "id");
			
			neededLabel.text = "x" + delegateRef.GetStringForKey(groupDataJSON, "value");
			
			// Built from the commodity's own id, so the "_commodity_image" suffix keeps it apart
			// from item keys.
			iDownloadKey = commodityID + "_commodity_image";
		}
		
		
		private void UpdateCommodityStatus()
		{
			commoditiesOwn = delegateRef.GetIntegerForKey(groupDataJSON, "owned");
			requiredCommodity = delegateRef.GetIntegerForKey(groupDataJSON, "value");
			
			// Owning at least the required amount means OK; for example, owning 2 of 5 means Buy.
			if(commoditiesOwn >= requiredCommodity)
			{
				commodityStatus = ActionsCommodityStatus.ActionsCommodityStatusOK;
			}
			else
			{
				commodityStatus = ActionsCommodityStatus.ActionsCommodityStatusBuy;
			}
		}
		
		public void OverlayButtonPushed(UIButton activeOverlayButton)
		{
			if(activeOverlayButton == overlayButton)
			{
				switch(commodityStatus)
				{
					// A satisfied commodity ignores presses.
					case ActionsCommodityStatus.ActionsCommodityStatusOK:
					{
						break;
					}
					case ActionsCommodityStatus.ActionsCommodityStatusBuy:
					{
						JSONObject requestData = new JSONObject(JSONObject.Type.OBJECT);
						
						// The plural "s" is added only when more than one is required. With
						// required 5 and owned 2, the body reads "You need 5 <name>s ... only 2."
						string requestString = "You need " + requiredCommodity + " " + delegateRef.GetStringForKey(commodityDataJSON, "name");
						if(requiredCommodity > 1)
						{
							requestString += "s";
						}
						requestString +=  " to perform the action but you have in storage only " + commoditiesOwn + ". To get more try to trade with someone or go to marketplace to buy more.";
						
						requestData.AddField("body", requestString);
						// The identifier "marketplace_" + commodityID is what
						// IPopupConfirmButtonClicked matches to open the marketplace.
						GoToMarketplaceType1Popup goToMarketplacePopup = (GoToMarketplaceType1Popup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeGoToMarketplaceType1, requestData,  "marketplace_" + commodityID);
						goToMarketplacePopup.popupInterface = delegateRef;
						break;
					}
				}
			}
		}
		
		public void IPopupConfirmButtonClicked(string identifier)
		{
			// A confirmation opens the marketplace only while this commodity is short and the
			// identifier is its own.
			if(commodityStatus != ActionsCommodityStatus.ActionsCommodityStatusOK)
			{
				if(identifier == "marketplace_" + commodityID)
				{
					delegateRef.ShowMarketplace();
				}
			}
		}
		
		public void ImageLoaded(Texture2D tmpTexture, string identifier)
		{
			if(identifier.Equals(iDownloadKey))
			{
				imageTexture.mainTexture = tmpTexture;
			}
		}
	}
}
