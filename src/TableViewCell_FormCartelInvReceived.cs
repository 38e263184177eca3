/*
 * A cell for a received request. It shows the expiry date and avatar, opens the requesting crew's
 * profile, and asks for confirmation before accepting or cancelling. Each button opens a confirm
 * popup tagged with an identifier and registers this cell as its listener. ConfirmButtonClicked
 * then matches that identifier and, on OK, sends the chosen action with the cell's id to the table
 * owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_FormCartelInvReceived : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCartelInvReceived")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;

	public override void UpdateCell (JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		// cellID is kept here because the confirm callbacks later send it to the table owner.
		cellID = GetStringForKey (cellDetails, "id");
		UpdateLabels ();
		UpdateAvatar ();

	}

	void UpdateLabels ()
	{
		System.DateTime time = System.DateTime.Parse(GetStringForKey (cellDetails, "expiry_date"));
		time = time.ToUniversalTime();
		System.DateTime localTime = time.ToLocalTime();
		expiryDateValueLabel.text = localTime.ToString();
	}

	void UpdateAvatar ()
	{
		string tmpStr = GetStringForKey (cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage (tmpStr, this, true,"default");

	}
	public void GoToProfileButtonPushed()
	{
		// Reads request_crew_id rather than crew_id; only a positive value opens a profile.
		if(GetIntegerForKey(cellDetails, "request_crew_id")>0)
		{
			PanelsManager.instance.ShowPanel (PanelType.PanelTypeCrewProfile, GetStringForKey (cellDetails, "request_crew_id"));
		}
	}

	public void CancelButtonPushed()
	{
		string message = "Are you sure you want to cancel the request?";
		ConfirmPopup tmpPop = (ConfirmPopup)PanelsManager.instance.ShowPopup (PopupType.PopupTypeConfirm, message, "confirm_cancel", "OK", "Cancel", "Result");
		// Setting the popup interface routes the answer back to ConfirmButtonClicked on this cell.
		tmpPop.popupInterface = this;
		tmpPop.UpdatePopupButtons ("Yes", "No");
		tmpPop.UpdateTitleLabel ("Cancel Request");
	}
	public void AcceptButtonPushed()
	{
		string message = "Are you sure you want to accept the request?";
		ConfirmPopup tmpPop = (ConfirmPopup)PanelsManager.instance.ShowPopup (PopupType.PopupTypeConfirm, message, "confirm_accept", "OK", "Cancel", "Result");
		tmpPop.popupInterface = this;
		tmpPop.UpdatePopupButtons ("Yes", "No");
		tmpPop.UpdateTitleLabel ("Accept Request");
	}


	#region DownloadImageProtocol
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	#endregion

	#region IPopup implementation

	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (okClicked) {
			// The identifier set when the popup was opened decides the action; No, or an unknown
			// identifier, does nothing.
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage ("CancelRequestSelected", cellID);
			}
			else if(sender.identifier == "confirm_accept")
			{
				tableOwner.SendMessage ("AcceptRequestSelected", cellID);
			}
		}
	}

	#endregion
}
