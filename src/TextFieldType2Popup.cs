/*
 * Single-field input popup. UpdatePopup clears the field and disables OK. TextFieldValueChanged
 * enables OK for any non-empty text and stores it under textfield_value. OKClicked passes
 * popupResponseDict to popupInterface, which must be set first, then hides the popup. The Updat
 * methods only set label or field text.
 */
using UnityEngine;

public class TextFieldType2Popup : GeneralPopup
{
    //TextFieldType2 details
    [Header("TextFieldType2Popup")]
    public UILabel titleLabel;
    public UILabel textfieldTitleLabel;

    //main text field
    public UIInput valueTextField;

    public UIButton okButton;
    public UILabel okButtonLabel;

    //popup interface
    protected IPopup m_popupInterface;
    //popup interface

    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeTextFieldType2;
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

    public override void UpdatePopup(JSONObject data)
    {
        valueTextField.value = string.Empty;
        DisableButton(okButton);
    }

    public void UpdateTitleLabel(string newValue)
    {
        titleLabel.text = newValue;
    }

    public void UpdatTextFieldeTitleLabel(string newValue)
    {
        textfieldTitleLabel.text = newValue;
    }

    public void UpdatTextFieldValue(string newValue)
    {
        valueTextField.value = newValue;
    }

    public void UpdatOkButtonLabel(string newValue)
    {
        okButtonLabel.text = newValue;
    }

    public void TextFieldValueChanged(string newTextfieldValue)
    {
        // Empty text only disables OK; the dictionary keeps the last non-empty value.
        if (newTextfieldValue.Length > 0) {
            EnableButton(okButton);
            // Cleared so the dictionary holds just this one key.
            popupResponseDict.Clear();
            popupResponseDict.Add("textfield_value", newTextfieldValue);
        }else {
            DisableButton(okButton);
        }
    }
}
