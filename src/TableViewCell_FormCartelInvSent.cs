/*
 * A cell for a sent invitation. It shows the expiry date and avatar, opens the crew profile from
 * crew_id, and lets the invitation be cancelled after confirmation. The cancel button opens a
 * confirm popup with the identifier confirm_cancel and this cell as listener. On OK,
 * ConfirmButtonClicked sends CancelRequestSelected with the cell's id to the table owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_FormCartelInvSent : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_FormCartelInvSent")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;

	public override void UpdateCell (JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		cellID = GetStringForKey (cellDetails, "id");
		UpdateLabels ();
		UpdateAvatar ();

	}

	void UpdateLabels ()
	{
		// Parse throws on a missing or malformed expiry_date, halting UpdateCell before the avatar
		// is requested.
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
		if(GetIntegerForKey(cellDetails, "crew_id")>0)
		{
			PanelsManager.instance.ShowPanel (PanelType.PanelTypeCrewProfile, GetStringForKey (cellDetails, "crew_id"));
		}
	}

	public void CancelButtonPushed()
	{
		string message = "Are you sure you want to cancel the invitation?";
		ConfirmPopup tmpPop = (ConfirmPopup)PanelsManager.instance.ShowPopup (PopupType.PopupTypeConfirm, message, "confirm_cancel", "OK", "Cancel", "Result");
		tmpPop.popupInterface = this;
		tmpPop.UpdatePopupButtons ("Yes", "No");
		tmpPop.UpdateTitleLabel ("Cancel Invitation");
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
			// Only confirm_cancel is handled; No, or any other identifier, sends nothing.
			if(sender.identifier == "confirm_cancel")
			{
				tableOwner.SendMessage ("CancelRequestSelected", cellID);
			}
		}
	}

	#endregion
}
