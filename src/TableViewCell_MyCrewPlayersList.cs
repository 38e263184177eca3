/*
 * Table row for one crew member: last-seen time, avatar, permission icons, and manage or kick
 * buttons chosen from the viewing user's level and kick right. Manage and kick open popups with
 * this cell as their interface. ConfirmButtonClicked routes the answer by popup identifier, either
 * opening a second confirm or calling a Do method. The Do methods send MCrew_Unity requests
 * through ServerManager with this GameObject, and each matching reply handler asks the table owner
 * to RefreshData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_MyCrewPlayersList : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_MyCrewPlayersList")]
	public UILabel lastSeenOnlineDateLabel;
	public UITexture avatarImageTexture;
	
	public GameObject manageButton;
	public GameObject kickMemberButton;
	
	[Header("Icons")]
	public GameObject canBankSprite;
	public GameObject canKickSprite;
	public GameObject canInviteSprite;
	public GameObject isCapoSprite;
	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
		
		// Here id is the member's user id: UpdateButtons compares it with the current user, and
		// the server calls send it as the target.
		cellID = GetStringForKey (cellDetails, "id");
		
		UpdateLabels ();
		UpdateAvatar ();
		UpdateIcons();
		UpdateButtons();
	}
	#endregion
	
	#region Do actions
	/// <summary>
	/// Receives the popup's dictionary with target_users_id added; its other keys come from the
	/// manage popup.
	/// </summary>
	void DoUpdateAttributes(Dictionary<string, string> paramsDict)
	{
		ServerManager.instance.DoRequest(gameObject, "MCrew_Unity", "set_user_privileges", paramsDict);
	}
	
	/// <summary>
	/// The reply handler's name joins the module and action strings passed to DoRequest, so keep
	/// the two in step. The response body is ignored and the owner reloads its rows.
	/// </summary>
	public void MCrew_Unity_set_user_privileges (JSONObject dataJSON)
	{
		tableOwner.SendMessage("RefreshData");
	}
	
	void DoMakePlayerNewLeader(Dictionary<string, string> paramsDict)
	{
		ServerManager.instance.DoRequest(gameObject, "MCrew_Unity", "give_up_capo", paramsDict);
	}
	
	public void MCrew_Unity_give_up_capo (JSONObject dataJSON)
	{
		tableOwner.SendMessage("RefreshData");
	}
	
	void DoKickMember(Dictionary<string, string> paramsDict)
	{
		ServerManager.instance.DoRequest(gameObject, "MCrew_Unity", "kick_from_crew_cw", paramsDict);
	}
	
	public void MCrew_Unity_kick_from_crew_cw (JSONObject dataJSON)
	{
		tableOwner.SendMessage("RefreshData");
	}
	#endregion
	
	#region UI functions
	void UpdateLabels()
	{
		// Throws if last_seen_online cannot be parsed; the time is shown in the local zone.
		DateTime dbDate = DateTime.Parse(GetStringForKey(cellDetails, "last_seen_online")).ToUniversalTime();
		
		lastSeenOnlineDateLabel.text = dbDate.ToLocalTime().ToString();
	}
	
	void UpdateAvatar()
	{
		string imageURL = GetStringForKey(cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageURL, this);
	}
	
	void UpdateIcons()
	{
		// Each icon shows only when its flag is exactly the string "1"; any other value hides it.
		if(GetStringForKey(cellDetails, "is_capo").Equals("1"))
		{
			isCapoSprite.SetActive(true);
		}
		else
		{
			isCapoSprite.SetActive(false);
		}
		
		if(GetStringForKey(cellDetails, "can_bank").Equals("1"))
		{
			canBankSprite.SetActive(true);
		}
		else
		{
			canBankSprite.SetActive(false);
		}
		
		if(GetStringForKey(cellDetails, "can_kick").Equals("1"))
		{
			canKickSprite.SetActive(true);
		}
		else
		{
			canKickSprite.SetActive(false);
		}
		
		if(GetStringForKey(cellDetails, "can_invite").Equals("1"))
		{
			canInviteSprite.SetActive(true);
		}
		else
		{
			canInviteSprite.SetActive(false);
		}
	}
	
	void UpdateButtons()
	{
		// is_capo goes through GetBoolForKey here, while UpdateIcons compares the raw string with
		// "1".
		bool nPlayerIsCapo = GetBoolForKey(cellDetails, "is_capo");
		string nCellID = GetStringForKey(cellDetails, "id");
		
		// At level 2 or above, manage shows for every other member and kick never shows. Below
		// that, kick shows only with canKick and only for another member who is not capo. For
		// example, level 1 with canKick viewing a capo's row shows neither button.
		if(UserManager.instance.playerLevel >= 2)
		{
			if(!nCellID.Equals(UserManager.instance.GetUserID().ToString()))
			{
				manageButton.SetActive(true);
				kickMemberButton.SetActive(false);
			}
			else
			{
				manageButton.SetActive(false);
				kickMemberButton.SetActive(false);
			}
		}
		else
		{
			if(UserManager.instance.canKick)
			{
				if(!nCellID.Equals(UserManager.instance.GetUserID().ToString()) && !nPlayerIsCapo)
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
			else
			{
				manageButton.SetActive(false);
				kickMemberButton.SetActive(false);
			}
		}
	}
	#endregion
	
	#region Tap events
	public void GoToProfileButtonPushed()
	{
		// Uses id, the same key as cellID, and skips the current user's own row.
		int nUserID = GetIntegerForKey(cellDetails, "id");
		int nCurrentUserID = UserManager.instance.GetUserID();
		
		if(nUserID > 0 && nUserID != nCurrentUserID)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, nUserID.ToString());
		}
	}
	
	public void ManageButtonPushed()
	{
		// The row's JSON text is passed in the popup's message slot.
		CrewCartelManageMemberPopup tmpPopup = (CrewCartelManageMemberPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeCrewCartelManageMember, cellDetails.ToString(), "manage_member");
		tmpPopup.popupInterface = this;
		tmpPopup.UpdateMakeNewLeaderButton("Make Capo");
		tmpPopup.UpdateKickMemberButton("Kick Player");
	}
	
	public void KickMemberButtonPushed()
	{
		string message = "Are you sure you want to kick " + GetStringForKey(cellDetails, "nickname") + "?";
		ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "kick_member");
		tmpPopup.popupInterface = this;
		tmpPopup.UpdatePopupButtons("Yes","No");
		tmpPopup.UpdateTitleLabel("Kick member from crew");
	}
	#endregion
	
	#region IDownloadImage implementation
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	#endregion
	
	
	#region IPopup implementation
	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if(okClicked)
		{
			Dictionary<string, string> tmpParamsDict = new Dictionary<string, string>();
			
			if(sender.identifier == "manage_member")
			{
				// More than one entry means privilege settings. target_users_id is added to the
				// popup's own dictionary before sending, and Add throws if that key is already
				// present.
				if(paramsDict.Count > 1)
				{
					paramsDict.Add("target_users_id", GetStringForKey(cellDetails, "id"));
					
					DoUpdateAttributes(paramsDict);
				}
				else
				{
					// A single entry must be "type", and the indexer throws if it is missing.
					// "new_leader" and "kick" open a second confirm whose identifier leads to the
					// branches below; other values do nothing.
					switch (paramsDict["type"])
					{
						case "new_leader":
							
							string message = "Are you sure you wanna give up Capo position?";
							ConfirmPopup tmpPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message, "new_leader");
							tmpPopup.popupInterface = this;
							tmpPopup.UpdatePopupButtons("Yes","No");
							tmpPopup.UpdateTitleLabel("Select new Capo");
							
							break;
						case "kick":
							
							string message2 = "Are you sure you want to kick " + GetStringForKey(cellDetails, "nickname") + "?";
							ConfirmPopup tmpPopup2 = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, message2, "kick_member");
							tmpPopup2.popupInterface = this;
							tmpPopup2.UpdatePopupButtons("Yes","No");
							tmpPopup2.UpdateTitleLabel("Kick member from crew");
							
							break;
					}
				}
			}
			else if(sender.identifier == "new_leader")
			{
				// Sends this member as the new capo, together with the current user's crewID.
				tmpParamsDict.Add("new_capo_users_id", GetStringForKey(cellDetails, "id"));
				tmpParamsDict.Add("crew_id", UserManager.instance.crewID);
				
				DoMakePlayerNewLeader(tmpParamsDict);
			}
			else if(sender.identifier == "kick_member")
			{
				// Only the kicked member's id is sent.
				tmpParamsDict.Add("kicked_users_id", GetStringForKey(cellDetails, "id"));
				
				DoKickMember(tmpParamsDict);
			}
		}
	}
	#endregion
}
