/*
 * Table row for a received invitation to join a crew: expiry time, the crew's avatar, a link to
 * the crew profile, and accept and cancel buttons. Each button opens a yes/no confirm popup that
 * calls back into ConfirmButtonClicked, which sends the row id to the table owner under a
 * join-crew message name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_InvReceivedJoinCrew : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_InvReceivedJoinCrew")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// The row id is kept in cellID because the confirm callback arrives later and sends it to
		// the table owner.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Throws if expiry_date does not parse; the time is displayed in the device's local zone.
		DateTime dbDate = DateTime.Parse(GetStringForKey(cellDetails, "expiry_date")).ToUniversalTime();
		
		expiryDateValueLabel.text = dbDate.ToLocalTime().ToString();
	}
	
	void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "crew_avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}
	#endregion
	
	#region Tap events
	public void GoToProfileButtonPushed()
	{
		// Opens the crew profile, not a player profile, and only for a positive crew_id.
		if(GetIntegerForKey(cellDetails, "crew_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, GetStringForKey(cellDetails, "crew_id"));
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
		// Only a Yes answer acts; the popup's identifier, set when it was shown, chooses between
		// the cancel and accept messages.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelJoinCrewRequestSelected", cellID);
			}
			else if(sender.identifier == "confirm_accept")
			{
				tableOwner.SendMessage("AcceptJoinCrewRequestSelected", cellID);
			}
		}
	}
	#endregion
}
