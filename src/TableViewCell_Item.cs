/*
 * Shop row for an item that shows name, price, stats and image, and buys one unit when the main
 * button is pressed. When the buy reply sets show_equip to 1, a confirm popup is shown with this
 * row as its handler. OK sends an equip request for one unit, and Cancel asks the table owner to
 * run UpdateServerInfo(false). The equip reply does the same.
 */
using System.Collections.Generic;

public class TableViewCell_Item : TableViewCell_General, IDownloadImage, IPopup
{
    public UILabel titleRightLbl;
    public UITexture avatarImage;
    public UILabel itemsNoLbl;
    public UILabel attDefLbl;
    public UILabel slotsLbl;
    
    public override void UpdateCell(JSONObject detObj)
    {
        cellDetails = detObj;
        
        titleText.text = GetStringForKey(cellDetails, "name");
		// N0 adds group separators without decimals, so a buy value of 1500 shows $1,500, with the
		// separator taken from the current culture.
		subTitleText.text = "$" + GetIntegerForKey(cellDetails, "buy").ToString("N0");
		
		int itemType = GetIntegerForKey(cellDetails, "item_types_id");
		// Type 3 shows transport and equipped vehicles, type 4 blanks all three labels, and every
		// other type shows slots and equipped amount.
		if(itemType == 3)
		{
			attDefLbl.text = "Att/Def: " + GetStringForKey(cellDetails, "attack") + "/" + GetStringForKey(cellDetails, "defence");
        	slotsLbl.text = "Transport: " + GetStringForKey(cellDetails, "transport");
        	titleRightLbl.text = "Equipped: " + GetStringForKey(cellDetails, "equiped_vehicle") + "/" + GetStringForKey(cellDetails, "total_amount");
		}
		else if(itemType == 4)
		{
			attDefLbl.text = string.Empty;
        	slotsLbl.text = string.Empty;
        	titleRightLbl.text = string.Empty;
		}
		else
		{
			attDefLbl.text = "Att/Def: " + GetStringForKey(cellDetails, "attack") + "/" + GetStringForKey(cellDetails, "defence");
        	slotsLbl.text = "Slots req: " + GetStringForKey(cellDetails, "slots");
        	titleRightLbl.text = "Equipped: " + GetStringForKey(cellDetails, "equiped_amount") + "/" + GetStringForKey(cellDetails, "total_amount");
		}
		
        avatarImage.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails, "image"), this, false, "default");
    }
    
    public void ImageLoaded(UnityEngine.Texture2D tmpTexture, string identifier)
    {
        Log("GOT IMAGE " + GetStringForKey(cellDetails, "image") + ": " + tmpTexture);
        
        avatarImage.mainTexture = tmpTexture;
    }
    
    public override void MainButtonClicked()
    {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        serverRequest.Add("item_id", GetStringForKey(cellDetails, "id"));
        // Quantity is fixed at one here; the buy request keys the item as item_id, while equip
        // uses items_id.
        serverRequest.Add("amount", "1");
        
        ServerManager.instance.DoRequest(this.gameObject, "MUsers", "buy_item_unity", serverRequest);
    }
    
    public void MUsers_buy_item_unity(JSONObject serverData)
    {
        // Any other show_equip value ends the flow here, with no popup and no UpdateServerInfo
        // call.
        if(GetIntegerForKey(serverData, "show_equip") == 1)
        {
            ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(serverData, "confirm_result"), "equip_item");
            // Makes this row the popup's IPopup target, whose ConfirmButtonClicked is implemented
            // below.
            tmpPopup.popupInterface = this;
        }
    }

    public void ShowItemDescription()
    {
        // The whole row record is handed to the description popup.
        PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, cellDetails);
    }
    
    
    public void MUsers_equip_item(JSONObject serverData)
    {
        tableOwner.SendMessage("UpdateServerInfo", false);
    }
    
    #region IPopup implementation
    
    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if(okClicked)
        {
            Dictionary<string, string> serverRequest = new Dictionary<string, string>();
            serverRequest.Add("items_id", GetStringForKey(cellDetails, "id"));
            serverRequest.Add("amount", "1");
            
            ServerManager.instance.DoRequest(this.gameObject, "MUsers", "equip_item", serverRequest);
        }
        else
        {
            tableOwner.SendMessage("UpdateServerInfo", false);
        }
    }
    
    #endregion
}
