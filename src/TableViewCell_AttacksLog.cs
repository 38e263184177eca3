/*
 * Fills an attack-log row from its JSON and shows the avatar. GetImage is passed this cell, and
 * ImageLoaded swaps in any texture it is later given. ShowPlayerDetails opens that player's
 * profile by user_id.
 */
using UnityEngine;

public class TableViewCell_AttacksLog : TableViewCell_General, IDownloadImage
{
	public UITexture imageTexture;

	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		base.UpdateCell(cellDetails);
		imageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails, "avatar"), this);
	}

	public void ShowPlayerDetails()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "user_id"));
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		imageTexture.mainTexture = tmpTexture;
	}
}
