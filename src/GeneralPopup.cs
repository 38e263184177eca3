using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every popup that PanelsManager shows. The scene wires the OK and Cancel buttons to
/// OKClicked / CancelClicked, which report to popupInterface and then close the popup.
/// </summary>
public class GeneralPopup : GeneralScript
{
	// Set by PanelsManager; the receiver of ConfirmButtonClicked tells its popups apart by it.
	public string identifier = "default";

	protected JSONObject popupReceivedData;
	protected Dictionary<string, string> popupResponseDict = new Dictionary<string, string>();

	public IPopup popupInterface { get; set; }

	#region POPUP INFO
	public virtual PopupType GetPopupType()
	{
		return default(PopupType);
	}

	public void SetIdentifier(string newIdentifier)
	{
		identifier = newIdentifier;
	}
	#endregion

	#region UPDATE
	public virtual void UpdatePopup(JSONObject data)
	{
		popupReceivedData = data;
	}

	public virtual void UpdatePopup(string data)
	{
	}

	public virtual void UpdateTitle(string title)
	{
	}

	public virtual void UpdatePopupButtons(string btnOKTitle, string btnCancelTitle)
	{
	}
	#endregion

	#region BUTTONS
	// The receiver runs first (it may read this popup's fields), then the popup closes.
	public void OKClicked()
	{
		if (popupInterface != null)
			popupInterface.ConfirmButtonClicked(this, true, popupResponseDict);
		HidePopup();
	}

	public void CancelClicked()
	{
		if (popupInterface != null)
			popupInterface.ConfirmButtonClicked(this, false, popupResponseDict);
		HidePopup();
	}

	public void HidePopup()
	{
		gameObject.SetActive(false);
	}
	#endregion
}
