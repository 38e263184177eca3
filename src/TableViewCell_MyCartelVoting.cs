/*
 * Shows one crew in a cartel vote, keyed by Crew_Id, with its avatar, a Don marker and a vote
 * button. Voting sends the crew's ID to the table owner as VoteForCrewSelected.
 */
using UnityEngine;

public class TableViewCell_MyCartelVoting : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_MyCartelVoting")]
	public UITexture avatarImageTexture;

	public GameObject isDonSprite;

	public GameObject voteCrewButton;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		// The key is Crew_Id with this capitalisation, unlike the lowercase id read by the other
		// cartel rows.
		cellID = GetStringForKey(cellDetails, "Crew_Id");
		UpdateAvatar();
		UpdateButtons();
		UpdateIcons();
	}

	private void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}

	private void UpdateButtons()
	{
		// The button shows only when Voted is exactly "no" (case-sensitive), the player's crew may
		// vote and the player is rank 2 or higher.
		if (GetStringForKey(cellDetails, "Voted").Equals("no") && UserManager.instance.crewCanVote && UserManager.instance.playerLevel >= 2)
		{
			voteCrewButton.SetActive(true);
		}
		else
		{
			voteCrewButton.SetActive(false);
		}
	}

	private void UpdateIcons()
	{
		// The Don marker follows is_capo: zero hides it, any other value shows it.
		if (GetIntegerForKey(cellDetails, "is_capo") == 0)
		{
			isDonSprite.SetActive(false);
		}
		else
		{
			isDonSprite.SetActive(true);
		}
	}

	public void GoToProfileButtonPushed()
	{
		double crewID = StringToDouble(cellID);
		double myCrewID = StringToDouble(UserManager.instance.crewID);
		// The player's own crew is skipped.
		if (crewID > 0.0 && crewID != myCrewID)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, cellID);
		}
	}

	public void VoteCrewButtonPushed()
	{
		tableOwner.SendMessage("VoteForCrewSelected", cellID);
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
}
