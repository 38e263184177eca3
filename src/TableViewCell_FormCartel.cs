/*
 * A table cell that shows an entry's expiry date and avatar, and opens a crew profile when its
 * button is pushed. UpdateCell stores the id, fills the label and starts the avatar load.
 * ImageLoaded later replaces the avatar with the downloaded texture.
 */
using UnityEngine;

public class TableViewCell_FormCartel: TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_FormCartel")]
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
		// A missing or malformed expiry_date makes Parse throw, which also stops UpdateCell before
		// UpdateAvatar runs.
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
		// A crew_id of zero or below opens nothing.
		if(GetIntegerForKey(cellDetails, "crew_id")>0)
		{
			PanelsManager.instance.ShowPanel (PanelType.PanelTypeCrewProfile, GetStringForKey (cellDetails, "crew_id"));
		}
	}


	#region DownloadImageProtocol
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	#endregion

}
