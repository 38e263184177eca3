/*
 * Sell form that multiplies a quantity by a per-item value as the user types.
 * TextFieldValueChanged parses both fields, shows the total, enables the sell button and stores
 * both raw strings in popupResponseDict. OKClicked hands that dictionary to popupInterface, which
 * must be set beforehand, and hides the popup. UpdatePopup clears both fields and the total each
 * time it is shown.
 */
using UnityEngine;

public class SellType1Popup : GeneralPopup
{
    //SellType1 details
    [Header("SellType1Popup")]
    public UILabel titleLabel;
    public UILabel bodyTextLabel;
    public UILabel quantityTitleLabel;
    public UILabel valueTitleLabel;
    public UILabel totalValueLabel;
    public UIButton sellButton;

    //main text field
    public UIInput quantityTextField;
    public UIInput valuePerItemTextField;

    //popup interface
    protected IPopup m_popupInterface;
    //popup interface

    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeSellType1;
    }

    //popup interface
    public IPopup popupInterface {
        get{ return m_popupInterface; }
        set{ m_popupInterface = value; }
    }
    //popup interface


    public void OKClicked()
    {
        m_popupInterface.ConfirmButtonClicked(this,true,popupResponseDict);
        HidePopup();
    }

    void Start()
    {
        // The sell button stays disabled until both fields hold integers.
        DisableButton(sellButton);
    }

    public override void UpdatePopup(JSONObject data)
    {
        quantityTextField.value = string.Empty;
        valuePerItemTextField.value = string.Empty;
        totalValueLabel.text = "$0";
        //Set Title label from data
        if (GetStringForKey(data, "title").Length > 0)
        {
            // Applied only when the title key is non-empty, so the label otherwise keeps its
            // earlier text, while the body below is always set.
            titleLabel.text = GetStringForKey(data, "title");
        }
        //Background message
        bodyTextLabel.text = GetStringForKey(data, "body");
        //quantity title
        if (GetStringForKey(data, "quantity_title").Length > 0)
        {
            quantityTitleLabel.text = GetStringForKey(data, "quantity_title");
        }
        //value title
        if (GetStringForKey(data, "value_title").Length > 0)
        {
            valueTitleLabel.text = GetStringForKey(data, "value_title");
        }
    }

    public void TextFieldValueChanged(string quantityValueStr,string valuePerItemStr)
    {
        int intQuantity;
        int intValuePerItem;
        bool isParsableQuantity = int.TryParse(quantityValueStr,out intQuantity);
        bool isParsableValuePerItem = int.TryParse(valuePerItemStr,out intValuePerItem);
        if (isParsableQuantity && (isParsableValuePerItem != false)) {
            // Widening to long before multiplying keeps large products exact: 100000 times 50000
            // is 5,000,000,000, which is beyond int range. n0 then adds group separators, giving
            // $5,000,000,000 under an English culture.
            long totalPrice = (long)intQuantity * intValuePerItem;
            totalValueLabel.text = "$"+totalPrice.ToString("n0");
            EnableButton(sellButton);

            // Cleared first so the dictionary holds only this pair of raw, as-typed strings.
            popupResponseDict.Clear();
            popupResponseDict.Add("quantity", quantityValueStr);
            popupResponseDict.Add("price_per_unit", valuePerItemStr);
        }else {
            totalValueLabel.text = "$0";
            DisableButton(sellButton);
        }
    }
}
