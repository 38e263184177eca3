/*
 * Shows one conversation row: the last message date, the avatar, and a highlight when unread
 * messages exist. Its cell ID comes from the row's id. User actions go back to the table owner by
 * message name: opening the conversation details, and adding the other user's ID to a deletion
 * list or removing it as the checkbox toggles.
 */
using System;
using UnityEngine;

public class TableViewCell_ConversationsList : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_ConversationsList")]
	public UITexture avatarImageTexture;

	public UILabel lastMsgDateLabel;

	public GameObject newMsgBackgroundGO;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		cellID = GetStringForKey(cellDetails, "id");
		UpdateLabels();
		UpdateAvatar();
		AdditionalUpdates();
	}

	private void UpdateLabels()
	{
		// DateTime.Parse throws FormatException if last_date is not a date string, and the final
		// ToString uses the current culture's format.
		lastMsgDateLabel.text = DateTime.Parse(GetStringForKey(cellDetails, "last_date")).ToUniversalTime().ToLocalTime()
			.ToString();
	}

	private void UpdateAvatar()
	{
		string avatarKey = GetStringForKey(cellDetails, "avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(avatarKey, this);
	}

	private void AdditionalUpdates()
	{
		int newMessages = GetIntegerForKey(cellDetails, "new_messages");
		// Hiding first resets a recycled cell, so the highlight shows only when new_messages is
		// above zero.
		newMsgBackgroundGO.SetActive(false);
		if (newMessages > 0)
		{
			newMsgBackgroundGO.SetActive(true);
		}
	}

	public void GoToProfileButtonPushed()
	{
		// Rows with a missing or zero other_user_id open no profile.
		if (GetIntegerForKey(cellDetails, "other_user_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "other_user_id"));
		}
	}

	public void ShowConversationDetails()
	{
		JSONObject convData = new JSONObject(JSONObject.Type.OBJECT);
		convData.AddField("other_user_id", GetStringForKey(cellDetails, "other_user_id"));
		convData.AddField("nickname", GetStringForKey(cellDetails, "nickname"));
		tableOwner.SendMessage("ShowConversationDetailsPopup", convData);
	}

	public void CheckboxSelected(UIToggle sender)
	{
		if (sender.value)
		{
			GeneralScript.Log("Call table owner to select for deletion!!");
			tableOwner.SendMessage("AddConversationToDeletionList", GetStringForKey(cellDetails, "other_user_id"));
		}
		else
		{
			GeneralScript.Log("Call table owner to deselect for deletion!!");
			tableOwner.SendMessage("RemoveConversationFromDeletionList", GetStringForKey(cellDetails, "other_user_id"));
		}
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
}
