/*
 * Table row in a crew vote: avatar, a capo icon, and a vote button while the row's Voted value is
 * "no". Tapping vote sends the row's User_Id straight to the table owner as VoteForPlayerSelected,
 * with no confirm popup.
 */
using UnityEngine;
using System;

public class TableViewCell_MyCrewVoting : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_MyCrewVoting")]
	public UITexture avatarImageTexture;
	public GameObject isCapoSprite;
	public GameObject votePlayerButton;
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// Keyed by User_Id; both the profile and vote actions use this value.
		cellID = GetStringForKey (cellDetails, "User_Id");
		
		UpdateAvatar ();
		UpdateButtons();
		UpdateIcons();
	}
	#endregion
		
	#region UI functions
	void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}
	
	void UpdateButtons()
	{
		// Only the exact string "no" shows the button; any other value hides it.
		if(GetStringForKey(cellDetails, "Voted").Equals("no"))
		{
			votePlayerButton.SetActive(true);
		}
		else
		{
			votePlayerButton.SetActive(false);
		}
	}
	
	void UpdateIcons()
	{
		// The icon shows for any nonzero is_capo.
		if(GetIntegerForKey(cellDetails, "is_capo") == 0)
		{
			isCapoSprite.SetActive(false);
		}
		else
		{
			isCapoSprite.SetActive(true);
		}
	}
	#endregion
	
	#region Tap events
	public void GoToProfileButtonPushed()
	{
		// Converted only for the positive and self checks; the profile opens with the original
		// string.
		int nUserID = StringToInt(cellID);
		int nCurrentUserID = UserManager.instance.GetUserID();
		
		if(nUserID > 0 && nUserID != nCurrentUserID)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, cellID);
		}
	}
	
	public void VotePlayerButtonPushed()
	{
		tableOwner.SendMessage("VoteForPlayerSelected", cellID);
	}
	#endregion
	
	#region IDownloadImage implementation
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	#endregion
}
