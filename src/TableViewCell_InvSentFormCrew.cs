/*
 * Table row for a crew-forming invitation this player sent: expiry time, avatar, a profile link
 * and a cancel button. Cancel goes through a yes/no confirm popup, and its callback sends the row
 * id to the table owner as CancelFormCrewRequestSelected. There is no accept path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_InvSentFormCrew : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_InvSentFormCrew")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// cellID is stored for the later popup callback.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Parse throws on a bad expiry_date; the label shows local time in the current culture's
		// format.
		DateTime dbDate = DateTime.Parse(GetStringForKey(cellDetails, "expiry_date")).ToUniversalTime();
		
		expiryDateValueLabel.text = dbDate.ToLocalTime().ToString();
	}
	void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "user_avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}
	#endregion
	
	#region Tap events
	public void GoToProfileButtonPushed()
	{
		// A users_id that is zero or negative leaves the tap with no effect.
		if(GetIntegerForKey(cellDetails, "users_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "users_id"));
		}
	}
	
	public void CancelButtonPushed()
	{
		string message = "Are you sure you want to cancel the invitation?";
		ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_cancel");
		tmpPopup.popupInterface = this;
		tmpPopup.UpdatePopupButtons("Yes","No");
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
		// Only a Yes on the popup tagged confirm_cancel reaches the table owner.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelFormCrewRequestSelected", cellID);
			}
		}
	}
	#endregion
}
