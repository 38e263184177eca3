/*
 * Shows one pending invitation row with its expiry date, avatar and, for rank 3 players only, a
 * cancel button. Cancelling opens a confirm popup tagged confirm_cancel. On OK,
 * ConfirmButtonClicked sends the row's cellID to the table owner as CancelRequestSelected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TableViewCell_MyCartelInvSent : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCartelInvSent")]
	public UILabel expiryDateValueLabel;

	public UITexture avatarImageTexture;

	public UIButton cancelButton;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		// cellID comes from the row's id and is what a confirmed cancel sends.
		cellID = GetStringForKey(cellDetails, "id");
		UpdateLabels();
		UpdateAvatar();
		UpdateButtons();
	}

	private void UpdateLabels()
	{
		// DateTime.Parse throws FormatException if expiry_date is not a date string, and the label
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
		// Only rank exactly 3 sees the cancel button.
		if (UserManager.instance.playerLevel == 3)
		{
			cancelButton.gameObject.SetActive(true);
		}
		else
		{
			cancelButton.gameObject.SetActive(false);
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
		string message = "Are you sure you want to cancel the invitation?";
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_cancel");
		confirmPopup.popupInterface = this;
		confirmPopup.UpdatePopupButtons("Yes", "No");
		confirmPopup.UpdateTitleLabel("Cancel Invitation");
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (okClicked && sender.identifier == "confirm_cancel")
		{
			tableOwner.SendMessage("CancelRequestSelected", cellID);
		}
	}
}
