/*
 * Table row for one player's request in the crew's received list: expiry time, the player's
 * avatar, a profile link, and accept and cancel buttons. Both buttons open titled yes/no confirm
 * popups. ConfirmButtonClicked maps the popup identifier to AcceptPlayerRequestSelected or
 * CancelPlayerRequestSelected on the table owner and passes the row id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_MyCrewInvReceivedPlayer : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCrewInvReceivedPlayer")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// Stored for the confirm callback, which runs after UpdateCell.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Throws on a bad expiry_date; the time is shown in the local zone and formatted by the
		// culture.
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
		// The integer id is widened to double for the comparisons below.
		double nUserID = GetIntegerForKey(cellDetails, "users_id");
		
		// No profile opens for a non-positive id or for the current user's own id. For example,
		// users_id 7 while GetUserID returns 7 does nothing.
		if(nUserID > 0 && UserManager.instance.GetUserID() != nUserID)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "users_id"));
		}
	}
	
	public void CancelButtonPushed()
	{
		string message = "Are you sure you want to cancel the request?";
		ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_cancel");
		tmpPopup.popupInterface = this;
		tmpPopup.UpdatePopupButtons("Yes","No");
		tmpPopup.UpdateTitleLabel("Cancel Invitation");
	}
	
	public void AcceptButtonPushed()
	{
		string message = "Are you sure you want to accept the request?";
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
		// Only Yes acts, and only for the two identifiers set by the buttons above.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelPlayerRequestSelected", cellID);
			}
			else if(sender.identifier == "confirm_accept")
			{
				tableOwner.SendMessage("AcceptPlayerRequestSelected", cellID);
			}
		}
	}
	#endregion
}
