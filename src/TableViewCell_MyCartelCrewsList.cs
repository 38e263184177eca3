/*
 * Shows one crew of the player's cartel with its avatar, role icons and the action buttons the
 * player's rank allows. Managing, kicking and handing over the Don role all pass through confirm
 * popups that call back into ConfirmButtonClicked. That method either sends a server request or
 * opens a second confirm. Each server response handler tells the table owner to refresh its data,
 * so the list can show the change.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableViewCell_MyCartelCrewsList : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCartelCrewsList")]
	public UITexture avatarImageTexture;

	public GameObject manageButton;

	public GameObject kickMemberButton;

	[Header("Icons")]
	public GameObject canBankSprite;

	public GameObject canKickSprite;

	public GameObject canInviteSprite;

	public GameObject isDonSprite;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		cellID = GetStringForKey(cellDetails, "id");
		UpdateAvatar();
		UpdateIcons();
		UpdateButtons();
	}

	private void DoUpdateAttributes(Dictionary<string, string> paramsDict)
	{
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "set_crew_privileges", paramsDict, string.Empty);
	}

	/// <summary>
	/// Response to set_crew_privileges. Like the other two handlers, its name joins the module and
	/// action strings given to DoRequest.
	/// </summary>
	public void MCartel_Unity_set_crew_privileges(JSONObject dataJSON)
	{
		tableOwner.SendMessage("RefreshData");
	}

	private void DoMakePlayerNewLeader(Dictionary<string, string> paramsDict)
	{
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "give_up_don", paramsDict, string.Empty);
	}

	public void MCartel_Unity_give_up_don(JSONObject dataJSON)
	{
		tableOwner.SendMessage("RefreshData");
	}

	private void DoKickMember(Dictionary<string, string> paramsDict)
	{
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "kick_from_cartel_cw", paramsDict, string.Empty);
	}

	public void MCartel_Unity_kick_from_cartel_cw(JSONObject dataJSON)
	{
		tableOwner.SendMessage("RefreshData");
	}

	private void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}

	private void UpdateIcons()
	{
		// Each flag counts as set only when its value is the exact string "1"; anything else,
		// including an empty value, hides the icon.
		if (GetStringForKey(cellDetails, "is_don").Equals("1"))
		{
			isDonSprite.SetActive(true);
		}
		else
		{
			isDonSprite.SetActive(false);
		}
		if (GetStringForKey(cellDetails, "can_bank").Equals("1"))
		{
			canBankSprite.SetActive(true);
		}
		else
		{
			canBankSprite.SetActive(false);
		}
		if (GetStringForKey(cellDetails, "can_kick").Equals("1"))
		{
			canKickSprite.SetActive(true);
		}
		else
		{
			canKickSprite.SetActive(false);
		}
		if (GetStringForKey(cellDetails, "can_invite").Equals("1"))
		{
			canInviteSprite.SetActive(true);
		}
		else
		{
			canInviteSprite.SetActive(false);
		}
	}

	private void UpdateButtons()
	{
		// isDon here comes from GetBoolForKey, while UpdateIcons compares the same key against
		// "1".
		bool isDon = GetBoolForKey(cellDetails, "is_don");
		string crewID = GetStringForKey(cellDetails, "id");
		// Rank 3 and up may manage any crew except their own. Rank 2 may only kick, and only when
		// the player is allowed to kick and the row is neither their own crew nor the Don. Every
		// other case hides both buttons.
		if (UserManager.instance.playerLevel >= 3 && !crewID.Equals(UserManager.instance.crewID))
		{
			manageButton.SetActive(true);
			kickMemberButton.SetActive(false);
		}
		else if (UserManager.instance.playerLevel == 2 && !crewID.Equals(UserManager.instance.crewID) && UserManager.instance.crewCanKick && !isDon)
		{
			manageButton.SetActive(false);
			kickMemberButton.SetActive(true);
		}
		else
		{
			manageButton.SetActive(false);
			kickMemberButton.SetActive(false);
		}
	}

	public void GoToProfileButtonPushed()
	{
		// The id is compared as a double against the player's own crewID, so neither a zero id nor
		// the player's own crew opens a profile.
		double crewID = GetIntegerForKey(cellDetails, "id");
		double myCrewID = StringToDouble(UserManager.instance.crewID);
		if (crewID > 0.0 && crewID != myCrewID)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, crewID.ToString());
		}
	}

	public void ManageButtonPushed()
	{
		// The popup receives the whole row as a JSON string and answers through
		// ConfirmButtonClicked under the identifier manage_member.
		CrewCartelManageMemberPopup crewCartelManageMemberPopup = (CrewCartelManageMemberPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeCrewCartelManageMember, cellDetails.ToString(), "manage_member");
		crewCartelManageMemberPopup.popupInterface = this;
		crewCartelManageMemberPopup.UpdateMakeNewLeaderButton("Make Don");
		crewCartelManageMemberPopup.UpdateKickMemberButton("Kick Crew");
	}

	public void KickMemberButtonPushed()
	{
		string message = "Are you sure you want to kick " + GetStringForKey(cellDetails, "name") + " crew ?";
		ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "kick_member");
		popup.popupInterface = this;
		popup.UpdatePopupButtons("Yes", "No");
		popup.UpdateTitleLabel("Kick Crew");
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (!okClicked)
		{
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (sender.identifier == "manage_member")
		{
			// More than one entry means the popup returned privilege settings; the target crew's
			// id is added and they go to set_crew_privileges.
			if (paramsDict.Count > 1)
			{
				paramsDict.Add("target_crew_id", GetStringForKey(cellDetails, "id"));
				DoUpdateAttributes(paramsDict);
				return;
			}
			// Otherwise the dictionary must carry a type entry, since the indexer throws when the
			// key is absent. new_leader and kick each open a second confirm whose identifier
			// routes to the matching branch below, and any other type does nothing.
			string type = paramsDict["type"];
			if (type != null)
			{
				string message;
				ConfirmPopup popup;
				if (!(type == "new_leader"))
				{
					if (!(type == "kick"))
					{
						return;
					}
					message = "Are you sure you want to kick " + GetStringForKey(cellDetails, "name") + " crew ?";
					popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "kick_member");
					popup.popupInterface = this;
					popup.UpdatePopupButtons("Yes", "No");
					popup.UpdateTitleLabel("Kick Crew");
				}
				else
				{
					message = "Are you sure you wanna give up Don position?";
					popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "new_leader");
					popup.popupInterface = this;
					popup.UpdatePopupButtons("Yes", "No");
					popup.UpdateTitleLabel("Select new Don");
				}
			}
		}
		else if (sender.identifier == "new_leader")
		{
			// Handing over the Don role names this row's crew as the new Don and sends the
			// player's own cartelID with it.
			dictionary.Add("new_don_crew_id", GetStringForKey(cellDetails, "id"));
			dictionary.Add("cartel_id", UserManager.instance.cartelID);
			DoMakePlayerNewLeader(dictionary);
		}
		else if (sender.identifier == "kick_member")
		{
			dictionary.Add("crew_id", GetStringForKey(cellDetails, "id"));
			DoKickMember(dictionary);
		}
	}
}
