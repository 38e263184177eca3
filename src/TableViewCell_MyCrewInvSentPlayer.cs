/*
 * Table row for an invitation the crew sent to a player: expiry time, the player's avatar, a
 * profile link and a cancel button. Cancel opens a titled yes/no confirm popup, and its Yes sends
 * the row id to the table owner as CancelPlayerRequestSelected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_MyCrewInvSentPlayer : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCrewInvSentPlayer")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// Stored so the confirm callback can send it after UpdateCell returns.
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
		// Widened to double; the comparison with the current user id still matches equal whole
		// numbers.
		double nUserID = GetIntegerForKey(cellDetails, "users_id");
		
		// Opens nothing for a non-positive id or for the current user's own row.
		if(nUserID > 0 && UserManager.instance.GetUserID() != nUserID)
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
		// Only a Yes on confirm_cancel reaches the table owner.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelPlayerRequestSelected", cellID);
			}
		}
	}
	#endregion
}
