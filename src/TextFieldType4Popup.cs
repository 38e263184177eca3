/*
 * Text-entry popup with a minimum and maximum length and custom button labels. UpdatePopup resets
 * the field and preloads an empty textfield_value. SetTheMinAndMaxCharsAllowed sets both bounds,
 * caps the field and shows the remaining count. TextFieldValueChanged reads the field directly,
 * rechecks the minimum through UpdateButtons and stores the text. OKClicked forwards the
 * dictionary to popupInterface, which must be set, and hides the popup.
 */
using UnityEngine;

public class TextFieldType4Popup : GeneralPopup
{
    [Header("TextFieldType4Popup")]
    //main text field
    public UIInput valueTextField;
    public UIButton okButton;

    //Labels
    [Header("Labels")]
    public UILabel titleLabel;
    public UILabel remainingCharsLabel;
    public UILabel okButtonLabel;
    public UILabel cancelButtonLabel;

    int maximumCharsAllowed;
    int minimumCharsAllowed;

    //popup interface
    protected IPopup m_popupInterface;
    //popup interface

    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeTextFieldType4;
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
        if (popupResponseDict == null)
        {
            popupResponseDict = new System.Collections.Generic.Dictionary<string, string>();
        }
        if (popupResponseDict.ContainsKey("textfield_value"))
        {
            popupResponseDict["textfield_value"] = string.Empty;
        }
        else
        {
            popupResponseDict.Add("textfield_value", string.Empty);
        }
        // UpdatePopup does not call UpdateButtons, so OK keeps whatever state it had until a limit
        // is set or the text changes.
        remainingCharsLabel.gameObject.SetActive(false);
    }

    public void UpdateTitleLabel(string newValue)
    {
        titleLabel.text = newValue;
    }

    public void UpdatTextFieldValue(string newValue)
    {
        valueTextField.value = newValue;
    }

    public override void UpdatePopupButtons(string okButtonText, string cancelButtonText)
    {
        // A label keeps its current text when IsNullOrEmpty holds for the new one.
        if (!IsNullOrEmpty(okButtonText)) {
            okButtonLabel.text = okButtonText;
        }

        if (!IsNullOrEmpty(cancelButtonText)) {
            cancelButtonLabel.text = cancelButtonText;
        }
    }

    public void SetTheMinAndMaxCharsAllowed(int minChars, int maxChars)
    {
        maximumCharsAllowed = maxChars;
        minimumCharsAllowed = minChars;
        // Runs before the limit is applied and checks the field's current text; with a minimum of
        // 0, OK is enabled even for an empty field.
        UpdateButtons();
        valueTextField.characterLimit = maximumCharsAllowed;
        remainingCharsLabel.gameObject.SetActive(true);
        remainingCharsLabel.text = maximumCharsAllowed.ToString("n0") + " characters left";
    }

    void UpdateButtons()
    {
        // Example: a minimum of 3 disables OK for ab and enables it for abc.
        if (valueTextField.value.Length >= minimumCharsAllowed) {
            EnableButton(okButton);
        }else {
            DisableButton(okButton);
        }
    }

    public void TextFieldValueChanged()
    {
        string newTextfieldValue =  valueTextField.value;

        UpdateButtons();
        popupResponseDict.Clear();
        popupResponseDict.Add("textfield_value", newTextfieldValue);        
        // Uses the same count as the limit label: a maximum of 20 with 7 characters typed shows 13
        // characters left.
        remainingCharsLabel.text = (maximumCharsAllowed - newTextfieldValue.Length).ToString("n0") + " characters left";
    }
}
