using UnityEngine;

/// <summary>
/// Shows one commodity an action needs (old action cells): its image and amount, on the "missing" background
/// when the player owns fewer than the action needs.
/// </summary>
public class ActionsCommodityGroup : GeneralScript, IDownloadImage {

	public UITexture imageTexture;
	public UISprite backgroundSprite;
	public UILabel neededLabel;

	public void UpdateUIAndData(JSONObject groupData, GameObject newDelegate)
	{
		ActionsCommodityStatus commodityStatus = GetIntegerForKey(groupData, "owned") >= GetIntegerForKey(groupData, "value") ? ActionsCommodityStatus.ActionsCommodityStatusOK : ActionsCommodityStatus.ActionsCommodityStatusBuy;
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
