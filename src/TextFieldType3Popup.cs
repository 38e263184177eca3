/*
 * Free-text popup with an optional character limit. UpdatePopup ignores its argument, clears the
 * field and preloads textfield_value with an empty string, so confirming without typing sends an
 * empty value. SetTheMaximumCharsAllowed then caps input and shows a remaining-count label. No
 * method here disables okButton, and OKClicked needs popupInterface set.
 */
using UnityEngine;

public class TextFieldType3Popup : GeneralPopup
{
    //TextFieldType3 details
    [Header("TextFieldType3Popup")]
    public UILabel titleLabel;
    public UILabel bodyTextLabel;

    //main text field
    public UIInput valueTextField;

    public UIButton okButton;
    public UILabel okButtonLabel;

    public UILabel remainingCharsLabel;

    int maximumCharsAllowed;

    //popup interface
    protected IPopup m_popupInterface;
    //popup interface

    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeTextFieldType3;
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

    public override void UpdatePopup(string dataString)
    {
        valueTextField.value = string.Empty;
        // The dictionary is created here if still null, because TextFieldValueChanged later clears
        // it and adds to it.
        if (popupResponseDict == null)
        {
            popupResponseDict = new System.Collections.Generic.Dictionary<string, string>();
        }
        // Overwrites an existing key instead of calling Add, which would throw on a duplicate key.
        if (popupResponseDict.ContainsKey("textfield_value"))
        {
            popupResponseDict["textfield_value"] = string.Empty;
        }
        else
        {
            popupResponseDict.Add("textfield_value", string.Empty);
        }
        // Hidden until a limit is given, because with maximumCharsAllowed at its default of 0 the
        // count would read negative.
        remainingCharsLabel.gameObject.SetActive(false);
    }

    public void UpdateTitleLabel(string newValue)
    {
        titleLabel.text = newValue;
    }

    public void UpdateBodyTextLabel(string newValue)
    {
        bodyTextLabel.text = newValue;
    }

    public void UpdatTextFieldValue(string newValue)
    {
        valueTextField.value = newValue;
    }

    public void UpdatOkButtonLabel(string newValue)
    {
        okButtonLabel.text = newValue;
    }

    public void SetTheMaximumCharsAllowed(int maxChars)
    {
        maximumCharsAllowed = maxChars;
        valueTextField.characterLimit = maximumCharsAllowed;
        remainingCharsLabel.gameObject.SetActive(true);
        remainingCharsLabel.text = maximumCharsAllowed.ToString("n0") + " characters left";
    }

    public void TextFieldValueChanged(string newTextfieldValue)
    {
        popupResponseDict.Clear();
        popupResponseDict.Add("textfield_value", newTextfieldValue);
        // Remaining equals limit minus length: a limit of 140 with 25 characters typed shows 115
        // characters left.
        remainingCharsLabel.text = (maximumCharsAllowed - newTextfieldValue.Length).ToString("n0") + " characters left";
    }
}
