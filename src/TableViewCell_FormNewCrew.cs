/*
 * Fills one table row from a JSON record and opens a player profile when tapped. UpdateCell runs
 * the base update first, then reads id, expiry_date and user_avatar from cellDetails. The avatar
 * is set from whatever GetImage returns, and the download later calls back into ImageLoaded.
 */
using UnityEngine;
using System;

public class TableViewCell_FormNewCrew : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_FormNewCrew")]
	public UILabel expiryDateValueLabel;
	public UITexture avatarImageTexture;
	
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Throws if expiry_date cannot be parsed as a date. The label shows the time in the
		// device's local zone, formatted by the current culture.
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
		// Only a positive request_users_id opens a profile; zero or negative leaves the tap with
		// no effect.
		if(GetIntegerForKey(cellDetails, "request_users_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "request_users_id"));
		}
	}
	#endregion
	
	#region IDownloadImage implementation
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	#endregion
}
