/*
 * Shows the cartel bank and sends deposit and withdrawal requests. Entered amounts are parsed into
 * cashValue, and a confirm popup tagged "deposit" or "withdraw" is raised. ConfirmButtonClicked
 * then sends the matching request, whose reply reloads the bank details. Update polls input focus
 * each frame to scroll the panel and reset a field when it is entered, and to scroll back when
 * focus leaves. The submit handlers clear the same focus state.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCartelBankWidget : GeneralWidget, IPopup {

	[Header("MyCartelBankWidget")]
	public UIInput withdrawTextField;
	public UIInput depositTextField;
	public UIButton withdrawButton;

	GameObject delegateReference;
	
	/// <summary>
	/// Shared between showing the popup and confirming it. A second Deposit or Withdraw call before
	/// the confirm replaces the amount that will be sent.
	/// </summary>
	double cashValue;
	/// <summary>
	/// Tracks the field that last took focus, so the selected handler runs once per focus change
	/// rather than every frame.
	/// </summary>
	UIInput focusedTextField;
	
	//---------------------------//
	#region GENERAL METHODS
	public void RefreshData() {

		GetDataFromServer();
	}


	public void SetDelegateRef(GameObject newDelegateRef) {
		delegateReference = newDelegateRef;
	}
	
	#endregion
	//---------------------------//


	//---------------------------//

	void Update() {
		// Set up again when focus moves straight from one field to the other.
		if (UICamera.inputHasFocus && focusedTextField != UIInput.selection) {
			GeneralScript.Log("INPUT HAS FOCUS");
			focusedTextField = UIInput.selection;

			// check which one
			if (withdrawTextField.isSelected) {
				WidtdrawTextFieldSelected();
			} else if(depositTextField.isSelected) {
				DepositTextFieldSelected();
			}
		} else if (!UICamera.inputHasFocus && focusedTextField != null) {
			// Focus left without a submit.
			focusedTextField = null;
			PanelsManager.instance.ScrollUp(0f);
		}
	}

	//---------------------------//

	public void GetDataFromServer() {
		Dictionary<string,string> dict = new Dictionary<string, string>();
		dict.Add(SERVER_CLASS_HEADER_FIELDS.kCARTEL_ID,UserManager.instance.cartelID);
				
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 "bank_details",
		                                 dict);
	}

	public void MCartel_Unity_bank_details (JSONObject serverData) {
		UpdateWidget(serverData);
		UpdateButtons();
	}
	
	//---------------------------//
	
	public void DoDepositCash() {
		// SHOULD CHANGE VIEW
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel)) {
			SoundManager.instance.PlayBankDepositWithdrawSound();
			Dictionary<string,string> dict = new Dictionary<string, string>();
			// The amount is formatted with the invariant culture, so 1234.5 is sent as "1234.5"
			// even where the popup text shows "1234,5".
			dict.Add(SERVER_CLASS_HEADER_FIELDS.kAMOUNT,cashValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
			dict.Add(SERVER_CLASS_HEADER_FIELDS.kCARTEL_ID,UserManager.instance.cartelID);
			
			ServerManager.instance.DoRequest(gameObject,
			                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
			                                 "bank_deposit",
			                                 dict);
		}
	}
	
	public void MCartel_Unity_bank_deposit (JSONObject serverData) {
		RefreshData();
	}

	//---------------------------//
	
	public void DoWithdrawCash() {

		// SHOULD CHANGE VIEW
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel)) {
			SoundManager.instance.PlayBankDepositWithdrawSound();
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add(SERVER_CLASS_HEADER_FIELDS.kAMOUNT,cashValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
			dict.Add(SERVER_CLASS_HEADER_FIELDS.kCARTEL_ID,UserManager.instance.cartelID);
			
			ServerManager.instance.DoRequest(gameObject,
			                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
			                                 "bank_withdraw",
			                                 dict);
		}
	}
	
	public void MCartel_Unity_bank_withdraw (JSONObject serverData) {
		RefreshData();
	}

	//---------------------------//

	void UpdateButtons() {
		// Withdrawal is enabled for level 3 or higher, or for level 2 with crewCanBank. Deposits
		// are not gated here.
		if ((UserManager.instance.crewCanBank && UserManager.instance.playerLevel == 2) || UserManager.instance.playerLevel >= 3) {
			EnableButton(withdrawButton);
		} else {
			DisableButton(withdrawButton);
		}
	}

	//---------------------------//

	public void DepositCash(string value) {
		cashValue = StringToDouble(value);
		// The identifier passed here is what ConfirmButtonClicked matches on to pick deposit or
		// withdraw.
		ConfirmPopup popupObj = ((ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,"Are you sure you want to deposit $"+cashValue.ToString()+" ?","deposit","OK","Cancel"));
		popupObj.popupInterface = this;
	}
	
	public void WithdrawCash(string value) {
		cashValue = StringToDouble(value);
		ConfirmPopup popupObj = ((ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,"Are you sure you want to withdraw $"+cashValue.ToString()+" ?","withdraw","OK","Cancel"));
		popupObj.popupInterface = this;
	}

	//---------------------------//

	public void ViewLogsButtonPushed() {
		JSONObject obj = new JSONObject();

		obj.AddField("class","MCartel_Unity");
		obj.AddField("event","bank_log");

		PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView,obj,"default");
	}
	
	//---------------------------//
	// TEXT FIELD
	public void WidtdrawTextFieldSelected() {
		GeneralScript.Log("WidtdrawTextFieldSelected");
		PanelsManager.instance.ScrollUp(-2f);
		// Every entry into the field overwrites what was typed with "0".
		withdrawTextField.value = "0";
	}
	
	public void DepositTextFieldSelected() {
		GeneralScript.Log("DepositTextFieldSelected");
		PanelsManager.instance.ScrollUp(-4f);
		depositTextField.value = "0";
	}
	
	public void WidtdrawTextFieldSubmit() {
		focusedTextField = null;
		PanelsManager.instance.ScrollUp(0f);
	}
	
	public void DepositTextFieldSubmit() {
		focusedTextField = null;
		PanelsManager.instance.ScrollUp(0f);
	}
	
	//---------------------------//
	#region CONFIRM POPUP DELEGATE
	
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string,string> paramsDict) {
		// Cancel, or an unknown identifier, does nothing, and cashValue keeps its last value.
		if (okClicked) {
			if (sender.identifier == "deposit") {
				DoDepositCash();
			} else if (sender.identifier == "withdraw") {
				DoWithdrawCash();
			}
		}
	}
	#endregion
	//---------------------------//

}
