/*
 * Fills a forum post row. It sets the forum font, resizes the row to fit the message, shows the
 * post date and requests the poster's avatar. The resize step keeps addedHeight between updates,
 * so a reused row is adjusted only by the difference. The texture that GetImage returns is shown
 * at once and can later be replaced through ImageLoaded. The profile button opens the poster's
 * profile.
 */
using UnityEngine;
using System;

public class TableViewCell_ForumPost : TableViewCell_General, IDownloadImage {

	[Header ("TableViewCell_ForumPost")]
	public UILabel createdOnLabel;
	public UITexture avatarImageTexture;
	public UILabel messageTextLabel;

	public UIWidget cellWidget;

	[Header ("Default Values")]
	public int baseMessageTextHeight;

	// What the text added to the row last time, so a later update applies only the change.
	private int addedHeight;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		// Set before the base update and the height step, so the messageTextLabel.height read
		// there is measured at the forum font size.
		messageTextLabel.fontSize = UserManager.instance.forumFont;
		base.UpdateCell(detObj, parentObj);
		// cellID is read from the row data here.
		cellID = GetStringForKey(cellDetails, "id");
		UpdateGroupPositionAndCellHeight();
		UpdateLabels();
		UpdateAvatar();
	}

	//For different languages the size of the cell can be different
	void UpdateGroupPositionAndCellHeight()
	{
		int currentMessageTextHeight = messageTextLabel.height;
		if (currentMessageTextHeight > cellWidget.height)
		{
			// Both branches apply the same change. Example: base 40 and label 100 with addedHeight
			// 0 give +60; a later update with label 70 gives 30 - 60 = -30, which leaves the row
			// 30 above its base height.
			cellWidget.height += (currentMessageTextHeight-baseMessageTextHeight) - addedHeight;
		}
		else
		{
			cellWidget.height += (currentMessageTextHeight-baseMessageTextHeight) - addedHeight; 
		}
		addedHeight = currentMessageTextHeight-baseMessageTextHeight;
	}

	void UpdateLabels()
	{
		// DateTime.Parse throws FormatException when posted_date is not a readable date. The value
		// is converted to UTC and back to local time before it is shown.
		DateTime postedDate = DateTime.Parse(GetStringForKey(cellDetails,"posted_date"));
		DateTime utcDate;
		utcDate = postedDate.ToUniversalTime();
		DateTime createdDate = utcDate.ToLocalTime();
		createdOnLabel.text = createdDate.ToString();
	}

	void UpdateAvatar()
	{
		string avatarIconKey = GetStringForKey(cellDetails,"avatar");
		// The returned texture is shown until ImageLoaded supplies the downloaded one.
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(avatarIconKey,this);
	}
	

	public void GoToProfileButtonPushed()
	{
		// Only a positive users_id opens that player's profile, which is passed as the string form
		// of the same field.
		if (GetIntegerForKey(cellDetails,"users_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"users_id"));
		}
	}


	#region IDownloadImage implementation
	
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	
	#endregion
}
