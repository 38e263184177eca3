/*
 * Table row for a cartel invitation in the crew's received list: expiry time, the cartel's avatar,
 * a cartel-profile link, and accept and cancel buttons. Each button opens a titled yes/no confirm
 * popup. On Yes, ConfirmButtonClicked sends the row id to the table owner as
 * AcceptCartelRequestSelected or CancelCartelRequestSelected, according to the popup identifier.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_MyCrewlInvReceivedCartels : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCrewlInvReceivedCartels")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;

	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// Stored for the confirm callback, which comes after UpdateCell.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Throws on an unparseable expiry_date; the time is shown in the local zone and formatted
		// by the culture.
		DateTime dbDate = DateTime.Parse(GetStringForKey(cellDetails, "expiry_date")).ToUniversalTime();
		
		expiryDateValueLabel.text = dbDate.ToLocalTime().ToString();
	}
	
	void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}
	#endregion
	
	#region Tap events
	public void GoToProfileButtonPushed()
	{
		// The double prints without decimals for whole values, so cartel_id 15 compares as "15"
		// against the user's own cartelID.
		double nCartelID = GetIntegerForKey(cellDetails, "cartel_id");
		
		// Non-positive ids and the user's own cartel open nothing.
		if(nCartelID > 0 && !UserManager.instance.cartelID.Equals(nCartelID.ToString()))
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCartelProfile, GetStringForKey(cellDetails, "cartel_id"));
		}
	}
	
	public void CancelButtonPushed()
	{
		string message = "Are you sure you want to cancel the invitation?";
		ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_cancel");
		tmpPopup.popupInterface = this;
		tmpPopup.UpdatePopupButtons("Yes","No");
		tmpPopup.UpdateTitleLabel("Cancel Invitation");
	}
	
	public void AcceptButtonPushed()
	{
		string message = "Are you sure you want to accept the invitation?";
		ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_accept");
		tmpPopup.popupInterface = this;
		tmpPopup.UpdatePopupButtons("Yes","No");
		tmpPopup.UpdateTitleLabel("Accept Invitation");
	}
	#endregion
	
	#region IDownloadImage implementation
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	#endregion
	
	
	#region IPopup implementation
	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		// No answers do nothing; otherwise the identifier chosen when the popup opened selects the
		// message.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelCartelRequestSelected", cellID);
			}
			else if(sender.identifier == "confirm_accept")
			{
				tableOwner.SendMessage("AcceptCartelRequestSelected", cellID);
			}
		}
	}
	#endregion
}
