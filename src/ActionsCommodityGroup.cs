using UnityEngine;

/// <summary>
/// Shows one commodity an action needs (old action cells): its image and amount, on the "missing" background
/// when the player owns fewer than the action needs.
/// </summary>
public class ActionsCommodityGroup : GeneralScript, IDownloadImage {

	public UITexture imageTexture;
	public UISprite backgroundSprite;
	public UILabel neededLabel;

	JSONObject groupData;
	GameObject delegateRef;

	[Header("Don't modify - Read Only")]
	public ActionsCommodityStatus commodityStatus;

	public void UpdateUIAndData(JSONObject newData, GameObject newDelegate)
	{
		delegateRef = newDelegate;
		groupData = newData;

		commodityStatus = GetIntegerForKey(groupData, "owned") >= GetIntegerForKey(groupData, "value") ? ActionsCommodityStatus.ActionsCommodityStatusOK : ActionsCommodityStatus.ActionsCommodityStatusBuy;
		JSONObject commodity = GameManager.instance.GetCommodity(GetIntegerForKey(groupData, "commodities_id"));
		imageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(commodity, "image"), this, false, "default");
		backgroundSprite.spriteName = commodityStatus == ActionsCommodityStatus.ActionsCommodityStatusOK ? "icon_bg" : "no_item_bg";
		neededLabel.text = "x" + GetStringForKey(groupData, "value");
	}

	// IDownloadImage
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		imageTexture.mainTexture = tmpTexture;
	}
}
