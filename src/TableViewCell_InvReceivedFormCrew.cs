/*
 * Table row for a received crew-forming invitation: its expiry time, the row's avatar, and
 * profile, accept and cancel buttons. Accept and cancel each open a yes/no confirm popup that
 * carries an identifier and has this cell as its interface. ConfirmButtonClicked then matches that
 * identifier and forwards the stored row id to the table owner by message name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_InvReceivedFormCrew : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_InvReceivedFormCrew")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// cellID keeps the row's id for the popup callbacks, which run after UpdateCell has
		// returned.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Parse throws on an unreadable expiry_date; the shown time is local and
		// culture-formatted.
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
	
	public void AcceptButtonPushed()
	{
		string message = "Are you sure you want to accept the invitation?";
		ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "confirm_accept");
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
		// A No answer does nothing. The identifier set when the popup opened picks the owner
		// message, and any other identifier is ignored.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelFormCrewRequestSelected", cellID);
			}
			else if(sender.identifier == "confirm_accept")
			{
				tableOwner.SendMessage("AcceptFormCrewRequestSelected", cellID);
			}
		}
	}
	#endregion
}
