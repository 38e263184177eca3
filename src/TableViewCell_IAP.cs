/*
 * A shop row for an in-app product. When the store knows the product, the title shows its
 * localized price and ISO currency code; otherwise it shows the row's value field. Clicking the
 * row buys that product id.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class TableViewCell_IAP : TableViewCell_General, IDownloadImage {

	public Purchaser iapManager;
	public UITexture bgTexture;

	public override void UpdateCell(JSONObject detObj)
	{
		// This method sets cellDetails itself instead of calling the base UpdateCell.
		cellDetails = detObj;
		Product product = iapManager.GetIAPDetails(GetStringForKey(cellDetails,"id"));
		if (product != null) {
			titleText.text = product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
		} else {
			titleText.text = GetStringForKey(cellDetails,"value");
		}
		// When time_until_expire is zero or below, the subtitle is cleared.
		if (GetIntegerForKey(cellDetails,"time_until_expire") > 0) {
		} else {
			subTitleText.text = string.Empty;
		}
		// The background starts as the texture GetImage returns, and ImageLoaded can replace it.
		bgTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails,"bg_image"),this);
	}

	public override void CellClicked()
	{
		GameManager.instance.GetComponent<Purchaser>().BuyProductID(GetStringForKey(cellDetails,"id"));
	}


	#region IDownloadImage implementation
	
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		bgTexture.mainTexture = tmpTexture;
	}
	
	#endregion
}
