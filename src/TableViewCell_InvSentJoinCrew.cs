/*
 * Table row for a join request this player sent to a crew: expiry time, the crew avatar, a
 * crew-profile link and a cancel button. Cancel opens a yes/no confirm popup. A Yes comes back
 * through ConfirmButtonClicked, which sends the stored row id to the table owner as
 * CancelJoinCrewRequestSelected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_InvSentJoinCrew : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_InvSentJoinCrew")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// cellID holds the request id that the confirm callback sends later.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Throws on an unparseable expiry_date; the time is shown in the local zone.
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
		// Only a positive crew_id opens the crew profile.
		if(GetIntegerForKey(cellDetails, "crew_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, GetStringForKey(cellDetails, "crew_id"));
		}
	}
	
	public void CancelButtonPushed()
	{
		string message = "Are you sure you want to cancel the request?";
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
		// No answers and other identifiers are ignored.
		if(okClicked)
		{
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage("CancelJoinCrewRequestSelected", cellID);
			}
		}
	}
	#endregion
}
