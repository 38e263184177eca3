/*
 * Shop row like the single-item one, but with a quantity chosen by slider or minus/plus buttons.
 * currentValue runs from minValue 0 to maxValue 9 and stands for the quantity minus one, so the
 * buy and equip requests send 1 to 10 units. The slider shows currentValue/maxValue as its 0–1
 * position, and SliderMoved maps a position back by truncation.
 */
using System.Collections.Generic;

public class TableViewCell_ItemSlider : TableViewCell_General, IDownloadImage, IPopup
{
    public UILabel titleRightLbl;
    public UITexture avatarImage;
    public UILabel itemsNoLbl;
    public UILabel attDefLbl;
    public UILabel slotsLbl;
    public UISlider mainSlider;
    int currentValue;
    int maxValue;
    int minValue;
    
    void Awake()
    {
        currentValue = 0;
        maxValue = 9;
        minValue = 0;
    }
    
    public override void UpdateCell(JSONObject detObj)
    {
        cellDetails = detObj;
        
        titleText.text = GetStringForKey(cellDetails, "name");
        subTitleText.text = "$" + GetIntegerForKey(cellDetails, "buy").ToString("N0");
		
		int itemType = GetIntegerForKey(cellDetails, "item_types_id");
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
		
		// The slider is optional. currentValue is not reset here, so a refilled row keeps the last
		// chosen quantity, and the count label is not refreshed until the value changes.
		if(mainSlider)
		{
			UpdateSlider();
		}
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
        // Sends the chosen count; currentValue 4 gives amount "5".
        serverRequest.Add("amount", "" + (1 + currentValue));
        
        ServerManager.instance.DoRequest(this.gameObject, "MUsers", "buy_item_unity", serverRequest);
    }
    
    public void MUsers_buy_item_unity(JSONObject serverData)
    {
        // Without show_equip equal to 1, nothing follows the buy.
        if(GetIntegerForKey(serverData, "show_equip") == 1)
        {
            ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(serverData, "confirm_result"), "equip_item");
            tmpPopup.popupInterface = this;
        }
    }
	
	public void ShowItemDescription()
	{
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, cellDetails);
	}
	
	#region Slider
	
	void UpdateLabel()
	{
		// The label shows the count, not the index, so index 0 reads 1.
		itemsNoLbl.text = "" + (1 + currentValue);
	}
	
	void UpdateSlider()
	{
		// Index 4 gives 4/9 ≈ 0.444 as the slider position.
		mainSlider.Set((float)currentValue / (float)maxValue, true);
	}
	
	public void SliderMoved(float value)
	{
		// Truncates toward zero: position 0.5 gives 4.5, so index 4 and label 5; only position 1.0
		// reaches index 9.
		currentValue = (int)(value * maxValue);
		UpdateLabel();
	}
	
	public void MinusPushed()
	{
		// Clamped at minValue; pressing at the bottom still refreshes the label and slider.
		if(currentValue > minValue)
		{
			currentValue--;
		}
		
		UpdateLabel();
		UpdateSlider();
	}
	
	public void PlusPushed()
	{
		// Clamped at maxValue, so ten is the most that can be ordered.
		if(currentValue < maxValue)
		{
			currentValue++;
		}
		
		UpdateLabel();
		UpdateSlider();
	}
	
	#endregion
    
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
		    // Equips as many units as the current count shows at confirm time.
		    serverRequest.Add("amount", "" + (1 + currentValue));
        
            ServerManager.instance.DoRequest(this.gameObject, "MUsers", "equip_item", serverRequest);
        }
        else
        {
            tableOwner.SendMessage("UpdateServerInfo", false);
        }
    }
    
	#endregion
}
