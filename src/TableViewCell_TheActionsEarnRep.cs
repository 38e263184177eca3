/*
 * Shows one reputation-earning action as a table row and runs the buy/equip flow for the items it
 * needs. UpdateCell loads the row at once only when it is within the visible band. Otherwise
 * LateUpdate checks each frame until it is. Loading fills the stamina label and crew icon, then
 * binds each "action_items" entry to one ActionItemsGroup slot. Button presses, popup
 * confirmations and finished downloads reach the cell, which passes them to every group. Each
 * group acts only on its own button, popup identifier or download key. Requests travel from group
 * to cell to table owner through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

using SmartLocalization;

#pragma warning disable 0109

public class TableViewCell_TheActionsEarnRep : TableViewCell_General, IDownloadImage, IPopup
{	
	[Header("TableViewCell_TheActionsEarnRep")]
	public UILabel 		repEarnValueLbl;
	public UISprite 	crewRequirementsIcon;
	/// <summary>
	/// Fixed set of item slots. Server items are bound to them in order, and slots with no item are
	/// hidden.
	/// </summary>
	public List<ActionItemsGroup>		actionItemsGroupList;

	/// 
	/// C# Structs and Classes
	///
	[System.Serializable]
	public class ActionItemsGroup
	{
		public GameObject 	groupContainerGO;
		public UITexture 	imageTexture;
		public UISprite 	backgroundSprite;
		public UILabel 		itemsNeededLabel;
		public UIButton		overlayButton;
		
		// Group specific data
		JSONObject			groupData;
		TableViewCell_TheActionsEarnRep delegateRef;
		string				itemID;
		/// <summary>
		/// Recomputed from groupData on every update. They are public only so they show in the
		/// inspector.
		/// </summary>
		[Header("Don't modify - Read Only")]
		public int			equippedItems;
		public int			requiredItems;
		public int			unequippedItems;
		public int			neededToBeEquipped;
		public ActionsItemStatus		itemStatus;
		/// <summary>
		/// Built in UpdateData from the item id. It is both the download identifier passed to
		/// GetImage and the key ImageLoaded matches against.
		/// </summary>
		public string iDownloadKey;
		
		public void ShowGroup(bool showFlag)
		{
            if (showFlag)
			{
				groupContainerGO.SetActive(true);
			}
			else
			{
                groupContainerGO.SetActive(false);
			}
		}
		
		/// <summary>
		/// Stores the cell first, because every later step reads JSON through delegateRef's
		/// helpers.
		/// </summary>
		public void UpdateUIAndData(JSONObject newData, TableViewCell_TheActionsEarnRep newDelegate)
		{
			delegateRef = newDelegate;
			groupData = newData;
			
			// Update data first because the UI depends on values from the data
			UpdateData();
            
			// Update the item status next since the UI depends on it
			UpdateItemStatus();
			
			UpdateUI();
		}
		
		void UpdateUI()
		{
			// Check if we have a valid image URL for the item
			string serverImageURL = delegateRef.GetStringForKey(groupData, "item_image");
			
			if (! delegateRef.IsNullOrEmpty(serverImageURL))
			{
				// Passes the cell, not this group, as the download receiver. The finished image
				// therefore comes back through the cell's ImageLoaded, and this key picks it out
				// there.
				delegateRef.UpdateImageTexture(serverImageURL, imageTexture, iDownloadKey);
			}
			else
			{
				if (blankTexture == null)
					blankTexture = new Texture2D(1, 1);
				imageTexture.mainTexture = blankTexture;
			}
			
			if (itemStatus == ActionsItemStatus.ItemStatusOK)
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
			itemID = delegateRef.GetStringForKey(groupData, "item_id");
			// Shows the raw "required" string with a prefix, so required 3 reads "x3".
			itemsNeededLabel.text = "x" + delegateRef.GetStringForKey(groupData, "required");
			// An item id of "12" gives the key "12_item_image". Keys differ between groups only as
			// long as item ids differ.
			iDownloadKey = itemID.ToString() + "_item_image";
		}
		
		void UpdateItemStatus()
		{
			equippedItems 		= delegateRef.GetIntegerForKey(groupData, "equiped");
			requiredItems 		= delegateRef.GetIntegerForKey(groupData, "required");
			// Items owned but not yet equipped. For total 4 with 1 equipped, this gives 3.
			unequippedItems 	= delegateRef.GetIntegerForKey(groupData, "total") - equippedItems;
			neededToBeEquipped	= requiredItems - equippedItems;
			
			// Always assume that the equipped item count is never more than the required item count
			if ((equippedItems >= requiredItems))
			{
				itemStatus = ActionsItemStatus.ItemStatusOK;
			}
			else if ((equippedItems < requiredItems) && (neededToBeEquipped <= unequippedItems))
			{
				itemStatus = ActionsItemStatus.ItemStatusEquip;
			}
			else if ((equippedItems < requiredItems) && (unequippedItems == 0))
			{
				itemStatus = ActionsItemStatus.ItemStatusBuyAndEquip;
			}
			else if ((equippedItems < requiredItems) && (neededToBeEquipped > unequippedItems) && (unequippedItems > 0))
			{
				itemStatus = ActionsItemStatus.ItemStatusBuyAndEquip;
			}
		}
		
		public void OverlayButtonPushed(UIButton activeOverlayButton)
		{
            // Every group receives every overlay press from the cell. This reference check lets
            // only the group that owns the button react.
            if (activeOverlayButton == overlayButton)
			{   
				if (itemStatus == ActionsItemStatus.ItemStatusOK)
				{	// Show the item's description
					PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, groupData, "default");
				}
				else if (itemStatus == ActionsItemStatus.ItemStatusBuy)
				{	// Show an option to buy the needed items
					// The popup identifier carries the item id. On confirm,
					// IPopupConfirmButtonClicked compares against the same prefix and id, so only
					// this group answers.
					BuyItemsType1Popup popup1 = (BuyItemsType1Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyItemsType1, groupData, "buy_" + itemID.ToString());
					popup1.popupInterface = delegateRef;
				}
				else if (itemStatus == ActionsItemStatus.ItemStatusEquip)
				{	// Show an option to equip the needed items
					EquipItemsType1Popup popup1 = (EquipItemsType1Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeEquipItemsType1, groupData, "equip_" + itemID.ToString());
					popup1.popupInterface = delegateRef;
				}
				else if (itemStatus == ActionsItemStatus.ItemStatusBuyAndEquip)
				{	// Show an option to buy & equip the needed items
					BuyAndEquipItemsType1Popup popup1 = (BuyAndEquipItemsType1Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyAndEquipItemsType1, groupData, "buy_equip_" + itemID.ToString());
					popup1.popupInterface = delegateRef;
				}
			}
		}
		
		public void IPopupConfirmButtonClicked(string identifier)
		{
            // Runs only on confirmed popups and only for groups still short of items. The
            // identifier then decides which amounts to send.
            if (itemStatus != ActionsItemStatus.ItemStatusOK)
			{
				int buyInt 		= 0;
				int equipInt	= 0;
				
				if (identifier == ("buy_" + itemID.ToString()))
				{	// Show an option to buy the needed items
					buyInt		= requiredItems - equippedItems;
					BuyAndOrEquipItems(buyInt.ToString(), equipInt.ToString());
				}
				else if (identifier == ("equip_" + itemID.ToString()))
				{	// Show an option to equip the needed items
					equipInt 	= requiredItems - equippedItems;
					BuyAndOrEquipItems(buyInt.ToString(), equipInt.ToString());
				}
				else if (identifier == ("buy_equip_" + itemID.ToString()))
				{	// Show an option to buy & equip the needed items
					equipInt	= requiredItems - equippedItems;
					// Buys only what the unequipped stock cannot cover. For required 3, equipped 1
					// and unequipped 1, this equips 2 and buys 1.
					buyInt 		= requiredItems - equippedItems - unequippedItems;
					BuyAndOrEquipItems(buyInt.ToString(), equipInt.ToString());
				}
			}
		}
		
		void BuyAndOrEquipItems(string toBuyItems, string toEquipItems)
		{
			JSONObject requestData = new JSONObject();
			requestData.AddField("item_id", itemID);
			requestData.AddField("buy_amount", toBuyItems);
			requestData.AddField("equip_amount", toEquipItems);
			
			// Unity SendMessage calls the cell's BuyAndOrEquipItems(JSONObject) by name. That
			// method forwards the request to the table owner.
			delegateRef.SendMessage("BuyAndOrEquipItems", requestData);
		}
		
		public void ImageLoaded(Texture2D tmpTexture, string identifier)
		{
			// The cell hands every finished download to every group. Only the group whose key
			// matches takes the texture.
			if(identifier.Equals(iDownloadKey))
			{
				imageTexture.mainTexture = tmpTexture;
			}
		}
	}
	
	///
	/// Methods
	/// 
	List<JSONObject> serverItemsList;
	// One blank texture for every slot without an image, so none is made per update.
	static Texture2D blankTexture;
	/// <summary>
	/// False until the row's content has been loaded for the current data. While false, LateUpdate
	/// keeps testing whether the row is in view.
	/// </summary>
	bool cellLoaded;
	
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		
		// New data is not loaded yet, wherever the cell is.
		cellLoaded = false;
		// Defers loading of cell and catches when it is visible by the user
		Vector3 localPosition = this.transform.localPosition;
		float delta = (parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y);
		// The row counts as visible when its distance from the table origin is less than the view
		// height plus the table's offset. With view height 800 and offset 0, a row at y -600 loads
		// now. A row at y -1000 waits.
		if (Mathf.Abs(localPosition.y) < delta)
        {
            cellLoaded = true;
			DoUpdateCell();
		}
	}
	
	void DoUpdateCell()
	{
    	UpdateLabels();
		UpdateIcons();
        // Must be read before ShowActiveItemGroups, which sizes and binds the slots from this
        // list.
        serverItemsList = GetListForKey(cellDetails, "action_items");
        ShowActiveItemGroups();
	}
	
	void LateUpdate()
	{
		if (!cellLoaded)
        {
			Vector3 localPosition = this.transform.localPosition;
			float delta = (parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y);
			if (Mathf.Abs(localPosition.y) < delta)
	        {
	            cellLoaded = true;
				DoUpdateCell();
			}
		}
	}
    
	public void UpdateLabels()
	{
		// The sign is dropped, and the number is formatted with group separators. So -1500 shows
		// as "1,500" under a culture that groups with commas.
		repEarnValueLbl.text = Mathf.Abs(GetIntegerForKey(cellDetails, "action_stamina")).ToString("n0");
	}
	
	void UpdateIcons()
	{
		int crewRequired = GetIntegerForKey(cellDetails, "crew_required");
		
		// Any non-zero value, including a negative one, shows the crew icon.
		if (crewRequired == 0)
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
		// The return value is shown at once. The texture delivered later through ImageLoaded
		// replaces it.
		imageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, false, iDownloadKey);
	}
	
    void ShowActiveItemGroups()
    {
        int serverItemCount = serverItemsList.Count;
        // Binds only as many items as there are slots. With 5 server items and 3 slots, the last 2
        // items are not shown. With 2 items and 3 slots, the third slot is hidden.
        if (actionItemsGroupList.Count < serverItemsList.Count)
        {
            serverItemCount = actionItemsGroupList.Count;
        }
        
        for (int i=0; i<serverItemCount; i++)
        {
            ActionItemsGroup actionItemsGroup = actionItemsGroupList[i];
            actionItemsGroup.ShowGroup(true);
            
            JSONObject tmpServerGroup = serverItemsList[i];
            actionItemsGroup.UpdateUIAndData(tmpServerGroup, this);
		}
        
        for (int i=serverItemCount; i<actionItemsGroupList.Count; i++)
        {
            ActionItemsGroup actionItemsGroup = actionItemsGroupList[i];
            actionItemsGroup.ShowGroup(false);
		}
    }
	
	// Connect this button to the UI so we can do the action
	public void DoActionButtonPushed()
	{
		// Sends the action's id string to the table owner's DoRepActionButtonPushed.
		tableOwner.SendMessage("DoRepActionButtonPushed", GetStringForKey(cellDetails, "action_id"));
	}
	
	public void ActionItemsGroupOverlayButtonPushed(UIButton pushedButton)
	{
		foreach (ActionItemsGroup actionItemsGroup in actionItemsGroupList)
		{
			// Each group checks the button against its own overlay button, so at most the owning
			// group opens a popup.
			actionItemsGroup.OverlayButtonPushed(pushedButton);
		}
	}
	
	public void BuyAndOrEquipItems(JSONObject requestData)
	{
		tableOwner.SendMessage("BuyAndOrEquipItems", requestData);
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		foreach (ActionItemsGroup actionItemsGroup in actionItemsGroupList)
		{
			actionItemsGroup.ImageLoaded(tmpTexture, identifier);
		}
	}

	// IPopup Interface
	public new void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (okClicked)
		{
			foreach (ActionItemsGroup actionItemsGroup in actionItemsGroupList)
			{
				actionItemsGroup.IPopupConfirmButtonClicked(sender.identifier);
			}
		}
	}
}
