/*
 * Displays a cartel row. The avatar is requested by URL, and the texture that arrives later
 * replaces the one returned at once. A click opens the cartel profile panel for the row's "id".
 */
using UnityEngine;

#pragma warning disable 0109

public class TableViewCell_TheWorldCartels : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TheWorldCartels")]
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
		// Applies whatever texture arrives. The identifier is not checked, because this cell
		// requests only its single avatar.
		avatarImage.mainTexture = tmpTexture;
	}
	
	public override void CellClicked()
	{
		base.CellClicked();
		
		// Do in sync so we open panel as soon as possible
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCartelProfile, GetStringForKey(cellDetails, "id"), true, null, null, false);
	}
}
