/*
 * An inventory row with attack/defence, sell price and item image, and only sell and trade
 * buttons. Each button is enabled by a flag in the row data. The actions come from
 * TableViewCell_InventoryBase.
 */
using UnityEngine;

public class TableViewCell_InventoryType2 : TableViewCell_InventoryBase, IDownloadImage {
	
	[Header ("TableViewCell_InventoryType2")]
	public UILabel attDefValueLabel;
	public UILabel ownValueLabel;
	public UILabel priceValueLabel;
	
	public UITexture itemImageTexture;
	public UIButton tradeButton;
	public UIButton sellButton;

	/// <summary>
	/// Filled by UpdateLabels from the sell field.
	/// </summary>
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
		attDefValueLabel.text = GetStringForKey(cellDetails,"attack") + "/" + GetStringForKey(cellDetails,"defence");
		sellPrice = GetIntegerForKey(cellDetails,"sell");
		// A price of 0 shows N/A.
		if (sellPrice == 0) {
			priceValueLabel.text = "N/A";
		} else {
			priceValueLabel.text = "$"+sellPrice.ToString("n0");
		}
	}
	
	void UpdateIcons()
	{
		string itemImageKey = GetStringForKey(cellDetails,"image");
		// ImageLoaded later replaces this returned texture.
		itemImageTexture.mainTexture = GameManager.instance.GetImage(itemImageKey, this, false, "default");
	}	

	void UpdateButtons()
	{
		// Each button is enabled only when its flag equals the string "1".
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
