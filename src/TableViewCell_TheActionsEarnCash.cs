/*
 * Shows a cash-earning action with its payout range, its crew icon and a fixed set of slots for
 * the items the action needs. Filling is deferred until the cell is visible, in the same way as
 * the base action cell. Each slot works out whether its item is ready or must be equipped or
 * bought. The slot opens the matching popup and, on confirm, sends buy and equip counts back
 * through this cell to the table owner. Image downloads and popup confirms are passed to every
 * slot, and each slot acts only on identifiers that match its own item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TableViewCell_TheActionsEarnCash : TableViewCell_General, IDownloadImage, IPopup
{
    [Header("TableViewCell_TheActionsEarnCash")]
    public UILabel cashEarningMargineLbl;
    public UISprite crewRequirementsIcon;
    public List<ActionItemsGroup> actionItemsGroupList;

    List<JSONObject> serverItemsList;
    // One blank texture for every slot without an image, so none is made per update.
    static Texture2D blankTexture;
    /// <summary>
    /// False while new data waits for the cell to come into view; LateUpdate checks it each frame
    /// and loads the cell once.
    /// </summary>
    bool cellLoaded;

    public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
    {
        base.UpdateCell(serverInfo,tableDelegate);
        // New data is not loaded yet, wherever the cell is.
        cellLoaded = false;
        if(Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y)
        {
            cellLoaded = true;
            DoUpdateCell();
        }
    }

    void DoUpdateCell()
    {
        UpdateLabels();
        UpdateIcons();

        serverItemsList = GetListForKey(cellDetails, "action_items");

        ShowActiveItemGroups();
    }

    void LateUpdate()
    {
        if(!cellLoaded)
        {
            if(Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y)
            {
                cellLoaded = true;
                DoUpdateCell();
            }
        }
    }

    void UpdateLabels()
    {
        int cashActionMargine = GetIntegerForKey(cellDetails, "action_cash");

        // The label shows 70% to 130% of action_cash, each value truncated toward zero; 1000 gives
        // roughly $700 - $1,300.
        int minCash = (int)(cashActionMargine * 0.7f);
        int maxCash = (int)(cashActionMargine * 1.3f);
        cashEarningMargineLbl.text = "$" + minCash.ToString("n0") + " - $" + maxCash.ToString("n0");
    }

    void UpdateIcons()
    {
        int crewRequired = GetIntegerForKey(cellDetails, "crew_required");
        if(crewRequired == 0)
            crewRequirementsIcon.spriteName = "no_crew_icon";
        else
            crewRequirementsIcon.spriteName = "crew_icon";
    }

    public void UpdateImageTexture(string imageName, UITexture imageTexture, string iDownloadKey)
    {
        imageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, false, iDownloadKey);
    }

    void ShowActiveItemGroups()
    {
        int loopCount = serverItemsList.Count;
        // Extra server items beyond the available slots are not shown. For example, 5 items with 3
        // slots fill 3 slots, and 2 items with 4 slots hide slots 2 and 3.
        if(actionItemsGroupList.Count < serverItemsList.Count)
        {
            loopCount = actionItemsGroupList.Count;
        }

        for(int i = 0 ; i < loopCount ; i++)
        {
            ActionItemsGroup item = actionItemsGroupList[i];
            item.ShowGroup(true);
            item.UpdateUIAndData(serverItemsList[i],this);
        }

        for(int i = loopCount; i < actionItemsGroupList.Count ; i++)
        {
            ActionItemsGroup item = actionItemsGroupList[i];
            item.ShowGroup(false);
        }
    }

    public void DoActionButtonPushed()
    {
        tableOwner.SendMessage("DoCashActionButtonPushed",GetStringForKey(cellDetails, "action_id"));
    }

    public void ActionItemsGroupOverlayButtonPushed(UIButton pushedButton)
    {
        foreach(ActionItemsGroup itemsGroup in actionItemsGroupList)
        {
            // Every slot gets the pushed button, and only the slot that owns it reacts.
            itemsGroup.OverlayButtonPushed(pushedButton);
        }
    }

    public void BuyAndOrEquipItems(JSONObject requestData)
    {
        // Final step of a slot's buy or equip confirm; the slot reaches this method through
        // SendMessage on this cell's GameObject.
        tableOwner.SendMessage("BuyAndOrEquipItems",requestData);
    }

    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        foreach(ActionItemsGroup itemsGroup in actionItemsGroupList)
        {
            itemsGroup.ImageLoaded(tmpTexture,identifier);
        }
    }

    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if(okClicked)
        {
            foreach(ActionItemsGroup itemsGroup in actionItemsGroupList)
            {
                // All slots receive the identifier, and only the slot whose buy_, equip_ or
                // buy_equip_ prefix plus item id matches acts.
                itemsGroup.IPopupConfirmButtonClicked(sender.identifier);
            }
        }
    }


    /// <summary>
    /// One item slot. It keeps the item's counts and status, which decide the popup it opens and
    /// the amounts it asks to buy or equip.
    /// </summary>
    [Serializable]
    public class ActionItemsGroup
    {
        public GameObject groupContainerGO;
        public UITexture imageTexture;
        public UISprite backgroundSprite;
        public UILabel itemsNeededLabel;
        public UIButton overlayButton;
        JSONObject groupData;
        TableViewCell_TheActionsEarnCash delegateRef;

        string itemID;

        //these info are for showing poups
        [Header("Don't modify - Read Only")]
        public int equippedItems;//how many items is equipped
        public int requiredItems;//how many items is required
        public int unequippedItems;//if more items are purchased then are needed, this is how many will be unequipped
        public int neededToBeEquipped;//how many items is needed

        
        public ActionsItemStatus itemStatus;

        /// <summary>
        /// Download key itemID + "_item_image", matched in ImageLoaded so that each slot only
        /// accepts its own picture.
        /// </summary>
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

        public void UpdateUIAndData(JSONObject newData, TableViewCell_TheActionsEarnCash newDelegate)
        {
            delegateRef = newDelegate;
            groupData = newData;

            // Data and status must be set before the UI, because UpdateUI reads itemStatus and the
            // download key.
            UpdateData();
            UpdateItemStatus();
            UpdateUI();
        }

        void UpdateUI()
        {
            string itemImageName = delegateRef.GetStringForKey(groupData,"item_image");
            if(!delegateRef.IsNullOrEmpty(itemImageName))
            {
                delegateRef.UpdateImageTexture(itemImageName,imageTexture,iDownloadKey);
            }
            else
            {
                // Created only once and shared by every slot of every cell.
                if(blankTexture == null)
                    blankTexture = new Texture2D(1,1);
                imageTexture.mainTexture = blankTexture;
            }
			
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
            itemID = delegateRef.GetStringForKey(groupData,"item_id");
            itemsNeededLabel.text = "x" + delegateRef.GetStringForKey(groupData,"required");
            iDownloadKey = itemID + "_item_image";
        }

        void UpdateItemStatus()
        {
            equippedItems = delegateRef.GetIntegerForKey(groupData,"equiped");
            requiredItems = delegateRef.GetIntegerForKey(groupData,"required");
            // Items owned but not equipped, taken as total minus equipped.
            unequippedItems = delegateRef.GetIntegerForKey(groupData,"total") - equippedItems;
            neededToBeEquipped = requiredItems - equippedItems;

            // Example: required 5 and equipped 2 need 3. With 4 unequipped that is Equip; with 2
            // unequipped it is BuyAndEquip. If no branch matches (a negative unequipped count),
            // the previous status stays.
            if(equippedItems >= requiredItems)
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
                switch (itemStatus)
                {
                    case ActionsItemStatus.ItemStatusOK:
                        // An item already in place only shows its description popup, which gets no
                        // popupInterface, so nothing comes back on confirm.
                        PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, groupData, "default");
                        break;
                    case ActionsItemStatus.ItemStatusBuy:
                        BuyItemsType1Popup buyPopup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyItemsType1, groupData, "buy_" + itemID) as BuyItemsType1Popup;
                        buyPopup.popupInterface = delegateRef;
                        break;
                    case ActionsItemStatus.ItemStatusEquip:
                        EquipItemsType1Popup equipPopup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeEquipItemsType1, groupData, "equip_" + itemID) as EquipItemsType1Popup;
                        equipPopup.popupInterface = delegateRef;
                        break;
                    case ActionsItemStatus.ItemStatusBuyAndEquip:
                        BuyAndEquipItemsType1Popup buyAndEquipPopup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeBuyAndEquipItemsType1, groupData, "buy_equip_" + itemID) as BuyAndEquipItemsType1Popup;
                        buyAndEquipPopup.popupInterface = delegateRef;
                        break;
                    default:
                        break;
                }
            }
        }

        public void IPopupConfirmButtonClicked(string identifier)
        {
            if(itemStatus != ActionsItemStatus.ItemStatusOK)
            {
                int numberOfItemsToBuy = 0;
                int numberOfItemsToEquip = 0;

                if(identifier == ("buy_" + itemID))
                {
                    numberOfItemsToBuy = requiredItems - equippedItems;
                    BuyAndOrEquipItems(numberOfItemsToBuy.ToString(),numberOfItemsToEquip.ToString());
                }
                else if(identifier == ("equip_" + itemID))
                {
                    numberOfItemsToEquip = requiredItems - equippedItems;
                    BuyAndOrEquipItems(numberOfItemsToBuy.ToString(),numberOfItemsToEquip.ToString());
                }
                else if(identifier == ("buy_equip_" + itemID))
                {
                    numberOfItemsToEquip = requiredItems - equippedItems;
                    // Example: required 5, equipped 2 and 2 unequipped ask to equip 3 and buy 1.
                    numberOfItemsToBuy = requiredItems - equippedItems - unequippedItems;
                    BuyAndOrEquipItems(numberOfItemsToBuy.ToString(),numberOfItemsToEquip.ToString());
                }
            }
        }

        void BuyAndOrEquipItems(string toBuyItems, string toEquipItems)
        {
            JSONObject requestData = new JSONObject();
            requestData.AddField("item_id",itemID);
            requestData.AddField("buy_amount",toBuyItems);
            requestData.AddField("equip_amount",toEquipItems);
            
            delegateRef.SendMessage("BuyAndOrEquipItems",requestData);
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
