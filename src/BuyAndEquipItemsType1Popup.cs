/*
 * Shows how many more copies of an item must be bought to meet an equip requirement, with the unit
 * price and the total price, all taken from the JSON object handed to UpdatePopup. The icon starts
 * as whatever GameManager.GetImage returns and is replaced when ImageLoaded is called back with
 * this popup as the listener. OKClicked reports the confirmation to the IPopup set through
 * popupInterface, then hides the popup.
 */
using UnityEngine;

public class BuyAndEquipItemsType1Popup : GeneralPopup, IDownloadImage {
    [Header("BuyAndEquipItemsType1Popup")]
    #region Variables
    #region Main variables
    public UITexture itemIconTexture;
    public UILabel itemNameLabel;
    public UILabel toBuyValueLabel;
    public UILabel itemPriceValueLabel;
    public UILabel totalPriceValueLabel;
    public UILabel explaineLabel;

    protected IPopup m_popupInterface;
    #endregion

	#endregion

	#region Init
	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeBuyAndEquipItemsType1;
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
        // popupInterface must be assigned before the button is pressed, and ConfirmButtonClicked
        // runs before HidePopup.
        m_popupInterface.ConfirmButtonClicked(this, true);
		HidePopup();
	}
    #endregion
    #region GeneralPopup Functions
    public override void UpdatePopup(JSONObject data)
    {
     
        // Update texts
        string itemName = GetStringForKey(data, "item_name");
        // Update icon
        itemIconTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(data, "item_image"), this, false);
        itemNameLabel.text = itemName;
        // Texts
        int equiped = GetIntegerForKey(data, "equiped");
        int required = GetIntegerForKey(data, "required");
        int total = GetIntegerForKey(data, "total");
        // Owned but unequipped copies count toward the need. Example: total 3, equiped 2 and
        // required 5 give available 1, needed 3 and toBuy 2, so an item_price of 100 shows a total
        // of $200.
        int available = total - equiped;
        int needed = required - equiped;
        int toBuy = needed - available;
        int totalPrice = toBuy * GetIntegerForKey(data, "item_price");
        toBuyValueLabel.text = toBuy.ToString("n0");
        itemPriceValueLabel.text = "$" + GetIntegerForKey(data, "item_price").ToString("n0");
        totalPriceValueLabel.text = "$"+ totalPrice.ToString("n0");
        explaineLabel.text = "You have " + available + " "+ itemName+"(s) unequipped in your inventory. So you need to buy "+ toBuy +" more "+itemName+"(s).";
    }

    #endregion

    #region IDownloadImage Functions
    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        itemIconTexture.mainTexture = tmpTexture;
    }
    #endregion
}
