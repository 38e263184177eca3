/*
 * Asks for a price per item and a receiving player, then reports them through popupInterface.
 * UpdatePopup stores the data, clears the selection and the price field, and reloads the player
 * list. The title, body and value-title labels change only through the Set...Text methods called
 * from outside. Price edits reach TextFieldValueChanged, which records price_requested, and
 * TradeButtonPushed adds the receiver and confirms, which also hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradeType2Popup : GeneralPopup
{
    [Header("SellType1Popup")]

    public UILabel titleLabel;
    public UILabel bodyTextLabel;
    public UILabel valueTitleLabel;
    public UILabel noResultsOutputLabel;
    public UIInput valuePerItemTextField;
    public UIInput searchTextField;
    public UIToggle friendsCheckbox;
    public UIButton tradeButton;

    public TradePlayersListTableController tradePlayersListTableController;

    /// <summary>
    /// Created once and cleared on each GetPlayersListSearchData call, so every caller holds the
    /// same dictionary and sees it change on the next call.
    /// </summary>
    Dictionary<string, string> playersListSearchParams;
    /// <summary>
    /// Chooses which list UpdatePlayersListTable loads; only FriendsCheckboxStateChanged changes
    /// it.
    /// </summary>
    PlayersListType playersListType = PlayersListType.PlayersListTypeTheWorld;

    public void OKClicked()
    {
        popupInterface.ConfirmButtonClicked(this, true, popupResponseDict);
        HidePopup();
    }
    
    void Start()
    {
        DisableButton(tradeButton);
    }

    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeTradeType2;
    }

    /// <summary>
    /// popupReceivedData is kept, though no method of this class reads it.
    /// </summary>
    public override void UpdatePopup(JSONObject data)
    {
        popupReceivedData = data;
        tradePlayersListTableController.ResetToDefaultsSelectedUserID();
        ResetUI();
        UpdatePlayersListTable();
    }

    /// <summary>
    /// The trade button stays off until a valid price and a player selection both exist again.
    /// </summary>
    void ResetUI()
    {
        valuePerItemTextField.value = string.Empty;
        friendsCheckbox.value = false;
        DisableButton(tradeButton);
    }

    public void SetTitleText(string newTitleText)
    {
        titleLabel.text = newTitleText;
    }

    public void SetBodyText(string newBodyText)
    {
        bodyTextLabel.text = newBodyText;
    }

    public void SetValueTitleText(string newValueTitleText)
    {
        valueTitleLabel.text = newValueTitleText;
    }

    void UpdatePlayersListTable()
    {
        switch (playersListType)
        {
            case PlayersListType.PlayersListTypeTheWorld:
                {
                    tradePlayersListTableController.UpdateTableWithWorldPlayersList(GetPlayersListSearchData(), this.gameObject);
                    break;
                }

            case PlayersListType.PlayersListTypeFriends:
                {
                    tradePlayersListTableController.UpdateTableWithFriendsList(GetPlayersListSearchData(), this.gameObject);
                    break;
                }

            // Any other list type falls back to the world list.
            default:
                {
                    tradePlayersListTableController.UpdateTableWithWorldPlayersList(GetPlayersListSearchData(), this.gameObject);
                    break;
                }
        }
    }

    /// <summary>
    /// Enabled only while the price field parses as an integer, the price that TextFieldValueChanged stores.
    /// </summary>
    public void UpdateButtons()
    {
        int valuePerItemTestInt;
        bool tradeButtonEnable = tradePlayersListTableController.IsAnyUserSelected() &&
                                        int.TryParse(valuePerItemTextField.value, out valuePerItemTestInt);

        if (tradeButtonEnable)
        {
            EnableButton(tradeButton);
        }
        else
        {
            DisableButton(tradeButton);
        }
    }

    /// <summary>
    /// Example: "250" leaves {price_requested: "250"}, while "2.5" fails int.TryParse and changes
    /// nothing in the dictionary.
    /// </summary>
    public void TextFieldValueChanged(string valuePerItemStr)
    {
        int valuePerItemTestInt;
        bool valuePerItemValueIsInt = int.TryParse(valuePerItemStr, out valuePerItemTestInt);

        // Clearing lets Add run on every valid edit; invalid text keeps the last valid price, but then
        // the trade button is disabled.
        if (valuePerItemValueIsInt)
        {
            // Clear also drops any receiver_users_id left from an earlier press; TradeButtonPushed
            // sets it again.
            popupResponseDict.Clear();
            popupResponseDict.Add("price_requested", valuePerItemStr);
        }

        UpdateButtons();
    }

    /// <summary>
    /// Search text edits only recheck the buttons; the list itself reloads on SearchButtonPushed.
    /// </summary>
    public void SearchTextFieldValueChanged(string searchString)
    {
        UpdateButtons();
    }

    public void FriendsCheckboxStateChanged(bool checkboxState)
    {
        if (checkboxState)
        {
            playersListType = PlayersListType.PlayersListTypeFriends;
        }
        else
        {
            playersListType = PlayersListType.PlayersListTypeTheWorld;
        }

        // Toggling the checkbox reloads the list at once, using the current search text.
        UpdatePlayersListTable();
    }

    public void SearchButtonPushed()
    {
        UpdatePlayersListTable();
    }

    /// <summary>
    /// Sets the receiver to the player selected now, replacing one left from an earlier press.
    /// </summary>
    public void TradeButtonPushed()
    {
        popupResponseDict["receiver_users_id"] = tradePlayersListTableController.GetSelectedUserID();

        OKClicked();
    }

    /// <summary>
    /// Returns the shared dictionary, holding only searchString with the search field's current
    /// text.
    /// </summary>
    public Dictionary<string, string> GetPlayersListSearchData()
    {
        if (playersListSearchParams == null)
        {
            playersListSearchParams = new Dictionary<string, string>();
        }
        else
        {
            playersListSearchParams.Clear();
        }

        playersListSearchParams.Add("searchString", searchTextField.value);
        return playersListSearchParams;
    }

    public void UserTapOnPlayerCell()
    {
        // A tap can change the selection, so the trade button is checked again.
        UpdateButtons();
    }

    /// <summary>
    /// Hides the list while the no-results label shows so the two never overlap. Only the list is hidden: the
    /// controller must stay active to receive the next search's reply.
    /// </summary>
    public void ShowNoResultsOutputLabel(bool showFlag)
    {
        if (showFlag)
        {
            noResultsOutputLabel.gameObject.SetActive(true);
			tradePlayersListTableController.playersTableScrollView.gameObject.SetActive(false);
        }
        else
        {
            noResultsOutputLabel.gameObject.SetActive(false);
			tradePlayersListTableController.playersTableScrollView.gameObject.SetActive(true);
        }
    }
}
