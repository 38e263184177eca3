/*
 * Edits one crew or cartel member's privileges: bank access with a daily withdrawal limit, kicking
 * and inviting. UpdatePopup parses the member data string and sets the toggles. Each of the three
 * buttons fills popupResponseDict and passes it to the assigned IPopup through
 * ConfirmButtonClicked before hiding. The receiver tells the requests apart by their keys: either
 * a "type" of kick or new_leader, or the privilege flags.
 */
using UnityEngine;

public class CrewCartelManageMemberPopup : GeneralPopup {
    [Header("CrewCartelManageMemberPopup")]
	public GameObject setBankDailyAmountContainer;
    public UILabel bankDailyAmountHelpLabel;
    public UIInput dailyBankLimitTextField;
	public UILabel kickMemberButtonLabel;
	public UILabel newLeaderButtonLabel;

	[Header("CheckBoxes")]
	public UIToggle canAccessBankCheckbox;
    public UIToggle canKickCheckbox;
    public UIToggle canInviteCheckbox;

	JSONObject receivedDataJSONObject;

	protected IPopup m_popupInterface;

    #region Init
    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeCrewCartelManageMember;
    }

	#endregion
    #region Properties
    public IPopup popupInterface{
        set{m_popupInterface = value;}
        get{return m_popupInterface;}
    }
	#endregion

	#region Button Actions
	public void UpdatePrivilegesButtonPushed () {
		UpdatePopupResponseDictionary ();
		m_popupInterface.ConfirmButtonClicked (this, true, popupResponseDict);
		HidePopup ();
	}

	public void MakeLeaderButtonPushed() {
		// Cleared first so that no privilege keys from an earlier build remain alongside "type".
		popupResponseDict.Clear ();
		popupResponseDict.Add ("type", "new_leader");
        m_popupInterface.ConfirmButtonClicked (this, true, popupResponseDict);
		HidePopup ();
	}

	public void KickMemberButtonPushed() {
		popupResponseDict.Clear ();
		popupResponseDict.Add ("type", "kick");
        m_popupInterface.ConfirmButtonClicked (this, true, popupResponseDict);
		HidePopup ();
	}

	#endregion

	#region GeneralPopup Functions
	public override void UpdatePopup(string dataString) {
		receivedDataJSONObject = new JSONObject (dataString);
		UpdateCheckboxes ();
	}

	public void UpdateMakeNewLeaderButton(string newText) {
		newLeaderButtonLabel.text = newText;
	}

	public void UpdateKickMemberButton(string newText) {
		kickMemberButtonLabel.text = newText;
	}

	private void UpdateCheckboxes() {
		int canBank = GetIntegerForKey (receivedDataJSONObject, "can_bank");
		// The container is shown directly only when the toggle already has the wanted value;
		// otherwise only the toggle is changed, leaving the container to whatever reacts to that
		// change. If BankAccessCheckboxValueChanged runs at that point and writes "0", the
		// UpdateDailyWithdrawAmountValue call that follows replaces it with the server's
		// bank_day_limit.
		if (canBank == 1) {
			if (canAccessBankCheckbox.value) {
                ShowBankDailyAmountContainer(true);
			} else {
				canAccessBankCheckbox.value = true;
			}
			UpdateDailyWithdrawAmountValue ();
		} else {
			if (!canAccessBankCheckbox.value) {
                ShowBankDailyAmountContainer(false);
			} else {
				canAccessBankCheckbox.value = false;
			}
		}
		int canKick = GetIntegerForKey (receivedDataJSONObject, "can_kick");
		// Only the exact value 1 turns a toggle on; any other number clears it.
		if (canKick == 1) {
			canKickCheckbox.value = true;
		} else {
			canKickCheckbox.value = false;
		}
		int canInvite = GetIntegerForKey (receivedDataJSONObject, "can_invite");
		if (canInvite == 1) {
			canInviteCheckbox.value = true;
		} else {
			canInviteCheckbox.value = false;
		}
	}

    /// <summary>
    /// Shows either the limit field or the help label, never both.
    /// </summary>
    private void ShowBankDailyAmountContainer(bool showFlag)
    {
        if (showFlag)
        {
            setBankDailyAmountContainer.SetActive(true);
            bankDailyAmountHelpLabel.gameObject.SetActive(false);
        }
        else
        {
            setBankDailyAmountContainer.SetActive(false);
            bankDailyAmountHelpLabel.gameObject.SetActive(true);
        }
    }

	private void UpdateDailyWithdrawAmountValue() {
		int bankDayLimit = GetIntegerForKey (receivedDataJSONObject, "bank_day_limit");
        dailyBankLimitTextField.value = bankDayLimit.ToString();
	}

	public void BankAccessCheckboxValueChanged() {
		if (canAccessBankCheckbox.value) {
            ShowBankDailyAmountContainer(true);
			// Turning bank access on by hand starts the limit at 0.
			dailyBankLimitTextField.value =  "0";
		} else {
			ShowBankDailyAmountContainer(false);
		}
	}

	private void UpdatePopupResponseDictionary() {
		popupResponseDict.Clear ();
		string bankCheckbox = "0";
		if (canAccessBankCheckbox.value) {
			bankCheckbox = "1";
            // day_limit is sent only when bank access is on. Example: bank on with a limit of 500,
            // kick off and invite on give day_limit "500", can_bank "1", can_kick "0" and
            // can_invite "1".
            popupResponseDict.Add("day_limit", dailyBankLimitTextField.value);
		}
		popupResponseDict.Add ("can_bank", bankCheckbox);
		string kickCheckbox = "0";
		if (canKickCheckbox.value) {
			kickCheckbox = "1";
		}
		popupResponseDict.Add ("can_kick", kickCheckbox);
		string inviteCheckbox = "0";
		if (canInviteCheckbox.value) {
			inviteCheckbox = "1";
		}
		popupResponseDict.Add ("can_invite", inviteCheckbox);
	}

	#endregion
}
