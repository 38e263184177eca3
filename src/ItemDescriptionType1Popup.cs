/*
 * Shows an item's name, icon and description from JSON that may use "item_"-prefixed keys or plain
 * ones. Each field is checked on its own, so data that mixes both forms still fills every label.
 * The icon is replaced when ImageLoaded delivers the downloaded texture.
 */
using UnityEngine;

public class ItemDescriptionType1Popup : GeneralPopup, IDownloadImage
{
	[Header("ItemDescriptionType1Popup")]

	public UITexture itemIconTexture;

	public UILabel itemNameLabel;
	public UILabel itemDescriptionLabel;
	
	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeItemDescriptionType1);
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		//"item"
		string itemName;

		// When both forms are present the prefixed key wins; when neither is, the plain key is
		// read anyway.
		if(data.HasField("item_name"))
		{
			itemName = GetStringForKey(data, "item_name");
		}
		else
		{
			itemName = GetStringForKey(data, "name");
		}

		itemNameLabel.text = itemName;

		//"item_image"
		if(data.HasField("item_image"))
		{
			itemIconTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(data, "item_image"), this, false, "default");
		}
		else
		{
			itemIconTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(data, "image"), this, false, "default");
		}
		
		//"item_description"
		if(data.HasField("item_description"))
		{
			itemDescriptionLabel.text = GetStringForKey(data, "item_description");
		}
		else
		{
			itemDescriptionLabel.text = GetStringForKey(data, "description");
		}
	}
	
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		itemIconTexture.mainTexture = tmpTexture;
	}
}
