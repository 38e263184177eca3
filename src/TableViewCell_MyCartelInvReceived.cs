/*
 * Shows one cartel request row with its expiry date and avatar. Only players of rank 3 get the
 * cancel and accept buttons. Each button opens a confirm popup tagged confirm_cancel or
 * confirm_accept. On OK, ConfirmButtonClicked passes the row's cellID to the table owner by
 * message name, and the owner acts on it from there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TableViewCell_MyCartelInvReceived : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCartelInvReceived")]
	public UILabel expiryDateValueLabel;

	public UITexture avatarImageTexture;

	public UIButton cancelButton;

	public UIButton acceptButton;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		// cellID, taken from the row's id, is what both confirm outcomes send to the table owner.
		cellID = GetStringForKey(cellDetails, "id");
		UpdateLabels();
		UpdateAvatar();
		UpdateButtons();
	}

	private void UpdateLabels()
	{
		// DateTime.Parse throws FormatException if expiry_date is not a date string, and ToString
		// uses the current culture's format.
		expiryDateValueLabel.text = DateTime.Parse(GetStringForKey(cellDetails, "expiry_date")).ToUniversalTime().ToLocalTime()
			.ToString();
	}

	private void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}

	private void UpdateButtons()
	{
		// Only rank exactly 3 sees the buttons; ranks above and below 3 both get them hidden.
		if (UserManager.instance.playerLevel == 3)
		{
			cancelButton.gameObject.SetActive(true);
			acceptButton.gameObject.SetActive(true);
		}
		else
		{
			cancelButton.gameObject.SetActive(false);
			acceptButton.gameObject.SetActive(false);
		}
	}

	public void GoToProfileButtonPushed()
	{
		// A zero or missing crew_id opens no profile.
		if (GetIntegerForKey(cellDetails, "crew_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, GetStringForKey(cellDetails, "crew_id"));
		}
	}

	public void CancelButtonPushed()
	{
		string message = "Are you sure you want to cancel the request?";
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_cancel");
		confirmPopup.popupInterface = this;
		confirmPopup.UpdatePopupButtons("Yes", "No");
		confirmPopup.UpdateTitleLabel("Cancel Request");
	}

	public void AcceptButtonPushed()
	{
		string message = "Are you sure you want to accept the request?";
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_accept");
		confirmPopup.popupInterface = this;
		confirmPopup.UpdatePopupButtons("Yes", "No");
		confirmPopup.UpdateTitleLabel("Accept Request");
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		// Without OK, nothing is sent.
		if (okClicked)
		{
			if (sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelRequestSelected", cellID);
			}
			else if (sender.identifier == "confirm_accept")
			{
				tableOwner.SendMessage("AcceptRequestSelected", cellID);
			}
		}
	}
}
