/*
 * Lets the player deposit or withdraw cash. The typed amount is parsed into cashValue, and a
 * confirm popup tagged "deposit" or "withdraw" is shown with this panel as its callback.
 * ConfirmButtonClicked sends the matching request only on OK. Each deposit or withdraw reply
 * reloads the bank details, which refills the deposit field with the player's cash. The avatar
 * buttons start image uploads for the player, crew or cartel, and their result is only logged.
 */
using System.Collections.Generic;

public class BankPanel : GeneralPanel, IPopup, IUploadImage
{
	[UnityEngine.Header("BankPanel")]

	public UIInput withdrawTextField;
	public UIInput depositTextField;

	/// <summary>
	/// Amount shared between the prompt and the request sent after OK; a second prompt before
	/// confirming overwrites it, so the request carries the latest amount typed.
	/// </summary>
	double cashValue;

	UnityEngine.Texture2D textureGotten;
	
	#region General Panel methods
	// Use this for initialization
	void Start () 
	{	
		cashValue = 0;
	}

	public override string GetPanelTitle()
	{
		return "The Bank";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeBank;
	}
	
	void Update () 
	{
	}
	#endregion

	#region IUploadImage implementation
	public void OnPlayerButtonClicked()
	{
		GeneralScript.Log("Player Avatar Clicked");
		
		GameManager.instance.UploadImage(this, AvatarType.AvatarTypePlayer, Tastybits.NativeGallery.ImagePickerType.UIImagePickerControllerSourceTypeSavedPhotosAlbum);
	}

	public void OnCrewButtonClicked()
	{
		GeneralScript.Log("Crew Avatar Clicked");
		
		GameManager.instance.UploadImage(this, AvatarType.AvatarTypeCrew, Tastybits.NativeGallery.ImagePickerType.UIImagePickerControllerSourceTypeSavedPhotosAlbum);
	}

	public void OnCartelButtonClicked()
	{
		GeneralScript.Log("Cartel Avatar Clicked");
		
		GameManager.instance.UploadImage(this, AvatarType.AvatarTypeCartel, Tastybits.NativeGallery.ImagePickerType.UIImagePickerControllerSourceTypeSavedPhotosAlbum);
	}

	public void ImageUploaded(JSONObject result)
	{
		GeneralScript.Log("Image uploaded: " + result);
	}
	#endregion

	#region Communication with the server
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		ServerManager.instance.DoRequest(gameObject, "MUtils", "bank_details_unity");
	}

	public void MUtils_bank_details_unity (JSONObject serverData)
	{	
		UpdatePanel (serverData);
		// Prefills the deposit field with the whole cash on hand from the reply.
		depositTextField.value = GetStringForKey (serverData, "Cash");
	}

	#region Deposit Cash
	public void DepositCash(string value)
	{
		cashValue = StringToDouble(value);

		ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, "Are you sure you want to deposit $" + cashValue.ToString() + " ?", "deposit", "OK", "Cancel", "Result");
		popup.popupInterface = this;
	}

	public void DoDepositCash()
	{
		SoundManager.instance.PlayBankDepositWithdrawSound ();

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Invariant culture keeps a period as the decimal separator whatever the device locale, so
		// 12.5 is sent as "12.5" and not "12,5".
		parameters.Add("amount", cashValue.ToString(System.Globalization.CultureInfo.InvariantCulture));

		ServerManager.instance.DoRequest(gameObject, "MUtils", "bank_deposit", parameters);	
	}

	public void MUtils_bank_deposit(JSONObject serverData)
	{
		UpdateServerInfo ();
	}
	#endregion	

	#region Withdraw Cash
	public void WithdrawCash(string value)
	{
		cashValue = StringToDouble(value);
		
		ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, "Are you sure you want to withdraw $" + cashValue.ToString() + " ?", "withdraw", "OK", "Cancel", "Result");
		popup.popupInterface = this;
	}

	public void DoWithdrawCash()
	{
		SoundManager.instance.PlayBankDepositWithdrawSound ();

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("amount", cashValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
		
		ServerManager.instance.DoRequest(gameObject, "MUtils", "bank_withdraw", parameters);	
	}

	public void MUtils_bank_withdraw(JSONObject serverData)
	{
		UpdateServerInfo ();
	}
	#endregion
	#endregion

	#region Common implementations
	public void WidtdrawTextFieldSelected()
	{
		GeneralScript.Log("WidtdrawTextFieldSelected");

		PanelsManager.instance.ScrollUp(-2.0f);
		// Selecting either field resets it to "0" and scrolls the panel by an offset; the submit
		// handlers scroll back with 0.0f.
		withdrawTextField.value = "0";
	}

	public void DepositTextFieldSelected()
	{
		GeneralScript.Log("DepositTextFieldSelected");
		
		PanelsManager.instance.ScrollUp(-4.0f);
		depositTextField.value = "0";
	}

	public void WidtdrawTextFieldSubmit()
	{
		PanelsManager.instance.ScrollUp(0.0f);
	}
	
	public void DepositTextFieldSubmit()
	{
		PanelsManager.instance.ScrollUp(0.0f);
	}
	#region IPopup implementation
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (okClicked)
		{
			// The identifier set in DepositCash or WithdrawCash picks the request; Cancel and any
			// other identifier do nothing.
			if (sender.identifier == "deposit")
			{
				DoDepositCash();
			}
			else if (sender.identifier == "withdraw")
			{
				DoWithdrawCash();
			}
		}
	}
	#endregion
	#endregion
}
