/*
 * Table row for an invitation sent to a cartel: expiry time, the cartel's avatar, a link to the
 * cartel profile and a cancel button. Cancel shows a titled yes/no confirm popup, and a Yes sends
 * the row id to the table owner as CancelCartelRequestSelected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_MyCrewInvSentCartels : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCrewInvSentCartels")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// Kept for the later confirm callback.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Throws on a bad expiry_date; the time is shown in the local zone.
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
		// Held as a double. A whole-number double prints with no decimals, so cartel_id 42 becomes
		// "42" for the string comparison below.
		double nCartelID = GetIntegerForKey(cellDetails, "cartel_id");
		
		// Skips non-positive ids and the user's own cartel, compared as strings against
		// UserManager.cartelID.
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
		// Any answer other than Yes on confirm_cancel is ignored.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelCartelRequestSelected", cellID);
			}
		}
	}
	#endregion
}
