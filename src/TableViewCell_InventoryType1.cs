/*
 * An inventory row with attack/defence, equipped/owned counts, sell price and item image. The
 * counts read in UpdateLabels decide which of the four buttons are enabled, so UpdateLabels must
 * run before UpdateButtons. Row data comes from the base update, and the actions come from
 * TableViewCell_InventoryBase.
 */
using UnityEngine;

public class TableViewCell_InventoryType1 : TableViewCell_InventoryBase, IDownloadImage {
	
	[Header ("TableViewCell_InventoryType1")]
	public UILabel attDefValueLabel;
	public UILabel equipedValueLabel;
	public UILabel priceValueLabel;
	
	public UITexture itemImageTexture;
	public UIButton sellButton;
	public UIButton tradeButton;
	public UIButton equipButton;
	public UIButton unequipedButton;
	
	/// <summary>
	/// These are filled by UpdateLabels and read by UpdateButtons.
	/// </summary>
	private int totalOwned;
	private int equippedAmount;
	private int unequippedAmount;
	
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		UpdateLabels();
		UpdateIcons();
		UpdateButtons();
	}
	
	void UpdateLabels()
	{
		attDefValueLabel.text = GetStringForKey(cellDetails,"attack") + "/" + GetStringForKey(cellDetails,"defence");
		totalOwned = GetIntegerForKey(cellDetails,"total_amount");
		equippedAmount = GetIntegerForKey(cellDetails,"equiped_amount");
		// Example: total 5 with 2 equipped gives 3 unequipped and a label of 2/5.
		unequippedAmount = totalOwned-equippedAmount;
		equipedValueLabel.text = equippedAmount.ToString("n0") + "/" + totalOwned.ToString("n0");
		int sellPrice = GetIntegerForKey(cellDetails,"sell");
		// A sell price of 0 shows N/A.
		if (sellPrice == 0) {
			priceValueLabel.text = "N/A";
		} else {
			priceValueLabel.text = "$"+sellPrice.ToString("n0");
		}
	}
	
	void UpdateIcons()
	{
		string itemImageKey = GetStringForKey(cellDetails,"image");
		// The image from GetImage is shown first and ImageLoaded replaces it.
		itemImageTexture.mainTexture = GameManager.instance.GetImage(itemImageKey,this,false,"default");
	}
	
	void UpdateButtons()
	{
		// Sell and trade are enabled only when their flag is exactly the string "1".
		if (GetStringForKey(cellDetails,"can_sell").Equals("1") )
		{
			EnableButton(sellButton);
		}
		else
		{
			DisableButton(sellButton);
		}
		if (GetStringForKey(cellDetails,"can_trade").Equals("1") )
		{
			EnableButton(tradeButton);
		}
		else
		{
			DisableButton(tradeButton);
		}
		// Equip also needs at least one unequipped item. Example: 5 owned and 5 equipped disables
		// it.
		if (GetStringForKey(cellDetails,"can_equip").Equals("1") && unequippedAmount > 0)		
		{
			EnableButton(equipButton);
		}
		else
		{
			DisableButton(equipButton);
		}
		// Unequip depends only on having at least one equipped item, not on a server flag.
		if (equippedAmount > 0)		
		{
			EnableButton(unequipedButton);
		}
		else
		{
			DisableButton(unequipedButton);
		}
	}
	
	
	public void ShowItemDescription()
	{
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, cellDetails);
	}
	
	
	#region IDownloadImage implementation
	
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		itemImageTexture.mainTexture = tmpTexture;
	}
	
	#endregion
}
