/*
 * Shows a player's avatar at a size given by the server inside a scroll view; the image appears
 * when the download reaches ImageLoaded.
 */
using UnityEngine;

public class FullAvatarPopup : GeneralPopup, IDownloadImage
{
	[Header("FullAvatarPopup")]

	public UITexture imageTexture;
	public UIScrollView mainScrollView;

	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeFullAvatar);
	}
	
	public override void UpdatePopup(JSONObject avatarInfo)
	{
		// Clears the old image and scrolls back to the start, so a previous avatar and scroll
		// position do not carry over.
		imageTexture.mainTexture = null;
		mainScrollView.ResetPosition();

		// With an empty "avatar_path", nothing is requested and the texture stays cleared.
		if(!IsNullOrEmpty(GetStringForKey(avatarInfo, "avatar_path")))
		{
			Texture2D avatarTexture = GameManager.instance.GetImage(GetStringForKey(avatarInfo, "avatar_path"), this, true, string.Empty);

			// The displayed size comes from "size_x" and "size_y", not from the texture's own
			// size.
			imageTexture.width = GetIntegerForKey(avatarInfo, "size_x");
			imageTexture.height = GetIntegerForKey(avatarInfo, "size_y");
		}
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		imageTexture.mainTexture = tmpTexture;
	}
}
