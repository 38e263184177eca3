/*
 * Popup listing options in a child GeneralTableView, where choosing one confirms at once.
 * UpdatePopup passes the data's list to the table with this object as owner. OptionSelected
 * converts the chosen option's JSON into popupResponseDict and calls OKClicked, which needs
 * popupInterface set.
 */
using UnityEngine;

public class TitleWithSimpleTablePopup : GeneralPopup
{
    //TitleWithSimpleTablePopup details
    [Header("TitleWithSimpleTablePopup")]
    public UILabel titleLabel;

    //popup interface
    protected IPopup m_popupInterface;
    //popup interface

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

    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeTitleWithSimpleTable;
    }

    public override void UpdatePopup(JSONObject data)
    {
        popupReceivedData = data;
        gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(popupReceivedData.list, gameObject);
    }

    //set new TitleWithSimpleTablePopup details
    public void UpdateTitleLabel(string newTitleLabel)
    {
        titleLabel.text = newTitleLabel;
    }

    public void OptionSelected(JSONObject optionDetailsData)
    {
        // Replaces the dictionary object rather than clearing it, so only the chosen option's
        // fields are sent.
        popupResponseDict = ConvertJSONToStringDictionary(optionDetailsData);
        OKClicked();
    }
}
