using System.Collections.Generic;

/// <summary>
/// Crew bank tab. Amounts are confirmed in a popup, then sent with the player's crewID.
/// </summary>
public class MyCrewBankWidget : GeneralWidget, IPopup
{
	#region UI_DATA

	[UnityEngine.Header("MyCrewBankWidget")]
	public UIInput withdrawTextField;
	public UIInput depositTextField;
	public UIButton withdrawButton;

	#endregion
	#region LOCAL_DATA

	/// <summary>
	/// Holds the amount between typing it and confirming the popup; confirming sends whatever value
	/// was set last.
	/// </summary>
	double cashValue;
	UIInput focusedTextField = null;

	UnityEngine.GameObject delegateReference;

	#endregion
	#region PARENT_METHODS

	/**
	* used to reload the data when requesting a refresh after an action
	*/
	public void RefreshData()
	{
		GetDataFromServer();
	}

	/**
	* called from the parent panel to get a reference back to the instantiated
	* object so the ones further down the subclass tree can talk with each other
	*/
	public void SetDelegateRef( UnityEngine.GameObject newDelegateRef )
	{
		delegateReference = newDelegateRef;
	}

	void Update()
	{
		// Polled each frame, because focus is picked up from NGUI's global flag. The latch makes
		// the field setup run once per focus, also when focus moves straight to the other field;
		// it is cleared when the field is submitted or focus leaves.
		if( UICamera.inputHasFocus && focusedTextField != UIInput.selection )
		{
			Log( "INPUT HAS FOCUS" );
			focusedTextField = UIInput.selection;

			if( withdrawTextField.isSelected )
			{
				WidtdrawTextFieldSelected();
			}
			else if( depositTextField.isSelected )
			{
				DepositTextFieldSelected();
			}
		}
		else if( !UICamera.inputHasFocus && focusedTextField != null )
		{
			focusedTextField = null;
			PanelsManager.instance.ScrollUp( 0 );
		}
	}

	#endregion
	#region SERVER_CALL

	public void GetDataFromServer()
	{
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add( "crew_id", UserManager.instance.crewID );
		ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "bank_details", paramsDict );
	}


	public void MCrew_Unity_bank_details( JSONObject serverData )
	{		
		UpdateWidget( serverData );

		UpdateButtons();
	}

	#endregion
	#region PRIVATE_METHODS

	public void DoDepositCash()
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeMyCrew ) )
		{
			// play the bank note deposit/withdraw sound
			SoundManager.instance.PlayBankDepositWithdrawSound();

			Dictionary<string, string> paramsDict = new Dictionary<string, string>();
			// The double is sent as invariant text, as the server and StringToDouble read it.
			paramsDict.Add( "amount", cashValue.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
			paramsDict.Add( "crew_id", UserManager.instance.crewID );
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "bank_deposit", paramsDict );
		}
	}


	public void MCrew_Unity_bank_deposit( JSONObject serverData )
	{		
		RefreshData();
	}


	public void DoWithdrawCash()
	{
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeMyCrew ) )
		{
			// play the bank note deposit/withdraw sound
			SoundManager.instance.PlayBankDepositWithdrawSound();

			Dictionary<string, string> paramsDict = new Dictionary<string, string>();
			paramsDict.Add( "amount", cashValue.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
			paramsDict.Add( "crew_id", UserManager.instance.crewID );
			ServerManager.instance.DoRequest( gameObject, "MCrew_Unity", "bank_withdraw", paramsDict );
		}
	}


	public void MCrew_Unity_bank_withdraw( JSONObject serverData )
	{		
		RefreshData();
	}

	#endregion
	#region OVERRIDE_METHODS

	void UpdateButtons()
	{
		// ONLY Captains or level 2 players can access the bank
		if( UserManager.instance.canBank || UserManager.instance.playerLevel >= 2 )
		{
			EnableButton( withdrawButton );
		}
		else
		{
			DisableButton( withdrawButton );
		}
	}

	#endregion
	#region UI_INTERACTION
	
	public void DepositCash( string value )
	{
		cashValue = StringToDouble( value );
		
		// show a confirm popup
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup( PopupType.PopupTypeConfirm, "Are you sure you want to deposit $" + cashValue.ToString() + " ?", "deposit", "OK", "Cancel", "Result" );
		confirmPopup.popupInterface = this;
	}
	

	public void WithdrawCash( string value )
	{
		cashValue = StringToDouble( value );
		
		// show a confirm popup
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup( PopupType.PopupTypeConfirm, "Are you sure you want to withdraw $" + cashValue.ToString() + " ?", "withdraw", "OK", "Cancel", "Result" );
		confirmPopup.popupInterface = this;
	}
	
	
	public void ViewLogsButtonPushed()
	{
		// show the bank logs in a webview
		JSONObject jsonObj = new JSONObject();
		jsonObj.AddField("class", "MCrew_Unity");
		jsonObj.AddField("event", "bank_log" );
		PanelsManager.instance.ShowPopup( PopupType.PopupTypeWebView, jsonObj, "default" );
	}


	public void WidtdrawTextFieldSelected()
	{
		Log( "WidtdrawTextFieldSelected" );
		// The negative offsets push the panel up so the keyboard doesn't cover the field;
		// submitting puts it back with 0.
		PanelsManager.instance.ScrollUp( -2 );
		// The field resets to "0" every time it gains focus, so earlier text is dropped.
		withdrawTextField.value = "0";
	}


	public void DepositTextFieldSelected()
	{
		Log( "DepositTextFieldSelected" );
		PanelsManager.instance.ScrollUp( -4 );
		depositTextField.value = "0";
	}

	
	public void WidtdrawTextFieldSubmit()
	{
		focusedTextField = null;
		PanelsManager.instance.ScrollUp( 0 );
	}
	
	
	public void DepositTextFieldSubmit()
	{
		focusedTextField = null;
		PanelsManager.instance.ScrollUp( 0 );
	}

	#endregion
	#region POPUP_DELEGATE_METHODS
	
	public void ConfirmButtonClicked( GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict )
	{
		if( okClicked )
		{
			if( sender.identifier == "deposit" )
			{
				DoDepositCash();
			}
			else if( sender.identifier == "withdraw" )
			{
				DoWithdrawCash();
			}
		}
	}

	#endregion
}
