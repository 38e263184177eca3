/*
 * Collects a quantity, a price per item and a receiving player, then reports them through
 * popupInterface. UpdatePopup stores the data, clears the list selection and the fields, applies
 * any titles sent and reloads the player list. Edits to the two number fields go through
 * TextFieldValueChanged, which shows the total and records amount and price_requested.
 * UpdateButtons enables trading only while a player is selected and both fields hold integers, and
 * TradeButtonPushed adds the receiver and confirms, which also hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradeType1Popup : GeneralPopup {
	[Header("SellType1Popup")]

	public UILabel titleLabel;
	public UILabel bodyTextLabel;
	public UILabel quantityTitleLabel;
	public UILabel valueTitleLabel;
	public UILabel totalValueLabel;
	public UILabel noResultsOutputLabel;
	public UIInput quantityTextField;
	public UIInput valuePerItemTextField;
	public UIInput searchTextField;
	public UIToggle friendsCheckbox;
	public UIButton searchButton;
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

	public void OKClicked() {
		popupInterface.ConfirmButtonClicked(this, true, popupResponseDict);
		HidePopup();
	}

	void Start() {
		DisableButton(tradeButton);
	}

	public override PopupType GetPopupType() {
		return PopupType.PopupTypeTradeType1;
	}

	public override void UpdatePopup(JSONObject data) {
		popupReceivedData = data;
		tradePlayersListTableController.ResetToDefaultsSelectedUserID();
		ResetUI();
		UpdateLabels();
		UpdatePlayersListTable();
	}

	void ResetUI() {
		quantityTextField.value = string.Empty;	
		valuePerItemTextField.value = string.Empty;
		totalValueLabel.text = "$0";
		friendsCheckbox.value = false;
		DisableButton(tradeButton);
	}

	void UpdateLabels() {
		// A missing or empty key leaves the label's current text, so a popup sent without
		// quantity_title keeps whatever that label already showed.
		if (GetStringForKey(popupReceivedData, "title").Length > 0) {
			titleLabel.text = GetStringForKey(popupReceivedData, "title");
		}
		if (GetStringForKey(popupReceivedData, "body").Length > 0) {
			bodyTextLabel.text = GetStringForKey(popupReceivedData, "body");
		}
		if (GetStringForKey(popupReceivedData, "quantity_title").Length > 0) {
			quantityTitleLabel.text = GetStringForKey(popupReceivedData, "quantity_title");
		}
		if (GetStringForKey(popupReceivedData, "value_title").Length > 0) {
			valueTitleLabel.text = GetStringForKey(popupReceivedData, "value_title");
		}
	}
		
	void UpdatePlayersListTable() {
		switch (playersListType) {
			case PlayersListType.PlayersListTypeTheWorld: {
				tradePlayersListTableController.UpdateTableWithWorldPlayersList (GetPlayersListSearchData(), this.gameObject);
				break;
			}

			case PlayersListType.PlayersListTypeFriends: {
				tradePlayersListTableController.UpdateTableWithFriendsList (GetPlayersListSearchData(), this.gameObject);
				break;
			}

			// Any other list type falls back to the world list.
			default: {
				tradePlayersListTableController.UpdateTableWithWorldPlayersList (GetPlayersListSearchData(), this.gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Enabled only while both fields parse as integers, the values that TextFieldValueChanged stores.
	/// </summary>
	public void UpdateButtons() {
		int testInt;
		bool tradeButtonEnable =		tradePlayersListTableController.IsAnyUserSelected() &&
										int.TryParse(quantityTextField.value, out testInt) &&
										int.TryParse(valuePerItemTextField.value, out testInt);

		if (tradeButtonEnable) {
			EnableButton(tradeButton);
		} else {
			DisableButton(tradeButton);
		}
	}

	/// <summary>
	/// Example: "3" and "1500" give 4500, shown as "$4,500" with the culture's n0 group separators,
	/// and store amount "3" and price_requested "1500" exactly as typed.
	/// </summary>
	public void TextFieldValueChanged(string quantityValueStr, string valuePerItemStr) {
		int quantityTestInt;
		bool quantityValueIsInt = int.TryParse(quantityValueStr, out quantityTestInt);

		int valuePerItemTestInt;	
		bool valuePerItemValueIsInt = int.TryParse(valuePerItemStr, out valuePerItemTestInt);

		if (quantityValueIsInt && valuePerItemValueIsInt != false) {
			// The cast to long comes before the multiply: 100000 × 100000 is 10,000,000,000, which
			// is beyond the int range but still fits a long.
			long totalValue = (long)quantityTestInt*valuePerItemTestInt;
			totalValueLabel.text = "$" + totalValue.ToString("n0");	

			// Cleared before Add, because Dictionary.Add throws on a key that is already present.
			popupResponseDict.Clear ();
			popupResponseDict.Add ("amount", quantityValueStr);
			popupResponseDict.Add ("price_requested", valuePerItemStr);
		} else {
			// Unparsable input leaves the previous amount and price in popupResponseDict, but then
			// the trade button is disabled.
			totalValueLabel.text = "$0";
		}

		UpdateButtons();
	}

	/// <summary>
	/// Search text edits only recheck the buttons; the list itself reloads on SearchButtonPushed.
	/// </summary>
	public void SearchTextFieldValueChanged(string searchString) {
		UpdateButtons();
	}

	public void FriendsCheckboxStateChanged(bool checkboxState) {
		if (checkboxState) {
			playersListType = PlayersListType.PlayersListTypeFriends;
		} else {
			playersListType = PlayersListType.PlayersListTypeTheWorld;
		}

		// Toggling the checkbox reloads the list at once, using the current search text.
		UpdatePlayersListTable();
	}

	public void SearchButtonPushed() {
		UpdatePlayersListTable();
	}

	public void TradeButtonPushed() {
		// Set, not added: the dictionary survives between presses unless a field edit clears it, and
		// the receiver must be the player selected now.
		popupResponseDict["receiver_users_id"] = tradePlayersListTableController.GetSelectedUserID();

		OKClicked();
	}

	public Dictionary<string, string> GetPlayersListSearchData() {
		if (playersListSearchParams == null) {
			playersListSearchParams = new Dictionary<string, string>();
		} else {
			playersListSearchParams.Clear ();
		}

		playersListSearchParams.Add("searchString", searchTextField.value);
		return playersListSearchParams;
	}

	public void UserTapOnPlayerCell() {
		UpdateButtons();
	}

	/// <summary>
	/// Only the label is toggled here; the player list stays visible.
	/// </summary>
	public void ShowNoResultsOutputLabel(bool showFlag) {
		if (showFlag) {
			noResultsOutputLabel.gameObject.SetActive(true);
		} else {
			noResultsOutputLabel.gameObject.SetActive(false);
		}
	}
}
