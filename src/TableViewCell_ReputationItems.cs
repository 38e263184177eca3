/*
 * Shows a reputation item's image and name, with a red background when it has been won, and opens
 * the item description popup on request.
 */
using UnityEngine;

public class TableViewCell_ReputationItems  : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_ReputationItems")]
	public UITexture itemImageTexture;
	public UISprite redBackgroundSprite;
	public UILabel itemNameLabel;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);

		// Only the exact string "0" counts as not won. Any other value, the empty string included,
		// shows the red background with white text.
		if(GetStringForKey(cellDetails, "won").Equals("0"))
		{
			redBackgroundSprite.gameObject.SetActive(false);
			itemNameLabel.color = Color.black;
		}
		else
		{
			redBackgroundSprite.gameObject.SetActive(true);
			itemNameLabel.color = Color.white;
		}
		UpdateIcons();
	}

	public void ShowItemDescription()
	{
		// The description popup gets the row's JSON unchanged.
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, cellDetails);
	}

	private void UpdateIcons()
	{
		string imageName = GetStringForKey(cellDetails, "image");
		itemImageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, false, "default");
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		itemImageTexture.mainTexture = tmpTexture;
	}

}
