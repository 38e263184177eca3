using UnityEngine;

#pragma warning disable 0109

/// <summary>
/// Displays a crew row with an avatar and a don marker. The marker is shown only when "is_don" is
/// 1. A click opens the crew profile panel for the row's "id".
/// </summary>
public class TableViewCell_TheWorldCrewsType2 : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TheWorldCrewsType2")]
	public UITexture 				avatarImage;
	public GameObject				donIconGO;
	
	public override void UpdateCell(JSONObject serverInfo)
	{
		base.UpdateCell(serverInfo);
		
		UpdateAvatarImageFromURL(GetStringForKey(cellDetails, "avatar"));
		
		// Hidden first so that a row updated with new data does not keep the marker from earlier
		// data. Any value other than 1 leaves it hidden.
		donIconGO.SetActive(false);
		if (GetIntegerForKey(cellDetails, "is_don") == 1)
		{
			donIconGO.SetActive(true);
		}
	}
	

	
	public void UpdateAvatarImageFromURL(string imageURL)
	{
		avatarImage.mainTexture = GameManager.instance.GetImage(imageURL, this, true, "default");
	}
	
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImage.mainTexture = tmpTexture;
	}
	
	public override void CellClicked()
	{
		base.CellClicked();
		
		// Do in sync so we open panel as soon as possible
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, GetStringForKey(cellDetails, "id"), true, null, null, false);
	}
}
