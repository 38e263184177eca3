/*
 * Displays a crew row with an avatar loaded from the row's "avatar" URL. A click opens the crew
 * profile panel for the row's "id".
 */
using UnityEngine;

#pragma warning disable 0109

public class TableViewCell_TheWorldCrews : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TheWorldCrews")]
	public UITexture 				avatarImage;
	
	public override void UpdateCell(JSONObject serverInfo)
	{
		base.UpdateCell(serverInfo);
		cellDetails = serverInfo;

		UpdateAvatarImageFromURL(GetStringForKey(cellDetails, "avatar"));
	}
	

	
	public void UpdateAvatarImageFromURL(string imageURL)
	{
		avatarImage.mainTexture = GameManager.instance.GetImage(imageURL, this, true, "default");
	}
	
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		// Replaces the avatar with the downloaded texture whatever the identifier, since only one
		// image is requested.
		avatarImage.mainTexture = tmpTexture;
	}
	
	public override void CellClicked()
	{
		base.CellClicked();
		
		// Do in sync so we open panel as soon as possible
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, GetStringForKey(cellDetails, "id"), true, null, null, false);
	}
}
