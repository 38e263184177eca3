/*
 * A news row that adds the other player's avatar to TableViewCell_NewsNoProfile. The avatar button
 * opens that player's profile.
 */
using UnityEngine;

public class TableViewCell_NewsWithProfile : TableViewCell_NewsNoProfile, IDownloadImage {
	
	[Header ("TableViewCell_NewsWithProfile")]
	public UITexture avatarImageTexture;
	
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		// The base update handles layout and the date, and then the avatar is requested.
		base.UpdateCell(detObj, parentObj);
		UpdateAvatar();
	}
	
	void UpdateAvatar()
	{
		string avatarKey = GetStringForKey(cellDetails,"avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(avatarKey,this);
	}
	
	public void GoToProfileButtonPushed() {
		// Only a positive other_users_id opens a profile.
		if (GetIntegerForKey(cellDetails,"other_users_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"other_users_id"));
		}
	}
	#region IDownloadImage implementation
	
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	
	#endregion
}
