/*
 * An inventory row showing only the sell price and the item image, with sell and trade buttons
 * enabled by flags in the row data. The actions come from TableViewCell_InventoryBase.
 */
using UnityEngine;

public class TableViewCell_InventoryType3 : TableViewCell_InventoryBase, IDownloadImage {
	
	[Header ("TableViewCell_InventoryType3")]
	public UILabel priceValueLabel;
	
	public UITexture itemImageTexture;
	public UIButton tradeButton;
	public UIButton sellButton;

	private int sellPrice;
	
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		UpdateLabels();
		UpdateIcons();
		UpdateButtons();
	}
	
	void UpdateLabels()
	{
		// A sell price of 0 shows N/A; otherwise it shows a dollar sign and the price with group
		// separators.
		sellPrice = GetIntegerForKey(cellDetails,"sell");
		if (sellPrice == 0) {
			priceValueLabel.text = "N/A";
		} else {
			priceValueLabel.text = "$"+sellPrice.ToString("n0");
		}
	}
	
	void UpdateIcons()
	{
		string itemImageKey = GetStringForKey(cellDetails,"image");
		itemImageTexture.mainTexture = GameManager.instance.GetImage(itemImageKey, this, false, "default");
	}
	
	void UpdateButtons()
	{
		// Enabled only when can_sell and can_trade each equal the string "1".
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
	}
	
	/// <summary>
	/// Opens the description popup with the whole row data.
	/// </summary>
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
