/*
 * Shows the cost of buying the items still missing for a requirement, filled from the JSON object
 * passed to UpdatePopup. The icon texture is swapped in ImageLoaded once the image requested from
 * GetImage arrives, and OKClicked confirms through the assigned IPopup before hiding.
 */
using UnityEngine;

public class BuyItemsType1Popup : GeneralPopup, IDownloadImage {
    [Header("BuyItemsType1Popup")]
    #region Variables
    #region Main variables
    public UITexture itemIconTexture;
    public UILabel itemNameLabel;
    public UILabel quantityValueLabel;
    public UILabel itemPriceValueLabel;
    public UILabel totalPriceValueLabel;

    protected IPopup m_popupInterface;
    #endregion

	#endregion

	#region Init
	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeBuyItemsType1;
	}

    #endregion
    #region Properties
    public IPopup popupInterface{
        set{m_popupInterface = value;}
        get{return m_popupInterface;}
    }
	#endregion

	#region Button Action
	public void OKClicked() {
        m_popupInterface.ConfirmButtonClicked(this, true);
		HidePopup();
	}
    #endregion
    #region GeneralPopup Functions
    public override void UpdatePopup(JSONObject data)
    {
     
        // Update icon
        string itemName = GetStringForKey(data, "item_name");
        itemIconTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(data, "item_image"), this, false);
        itemNameLabel.text = itemName;
        // Texts
        int quantity = GetIntegerForKey(data, "required") - GetIntegerForKey(data, "equiped");
        quantityValueLabel.text = quantity.ToString("n0");
        itemPriceValueLabel.text = "$" + GetIntegerForKey(data, "item_price").ToString("n0");
        int totalPrice = quantity * GetIntegerForKey(data, "item_price");
        totalPriceValueLabel.text = "$" + totalPrice.ToString("n0");
    }

  #endregion

    #region IDownloadImage Functions
    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        itemIconTexture.mainTexture = tmpTexture;
    }
    #endregion
}
