/*
 * Fills a forum thread row and handles its actions. UpdateCell reads the forum type and id first,
 * then fills the two dates and the avatar, and decides whether the delete button shows. Clicking
 * the row sends ThreadCellClicked to the table owner with the id and title. Deleting goes through
 * a confirm popup whose answer comes back in ConfirmButtonClicked, which asks the owner to delete
 * the thread.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableViewCell_ForumThread : TableViewCell_General, IDownloadImage, IPopup {

	[Header ("TableViewCell_ForumThread")]
	public UILabel createdOnLabel;
	public UILabel lastPostDateLabel;
	public UITexture avatarImageTexture;
	public GameObject deleteThreadButton;
	private ForumType forumType;


	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		// forumType must be set here, before UpdateButtons reads it to decide on the delete
		// button.
		forumType = (ForumType)StringToInt(GetStringForKey(cellDetails,"forum_type"));
		cellID = GetStringForKey(cellDetails,"id");
		UpdateLabels();
		UpdateAvatar();
		UpdateButtons();
	}
	
	void UpdateLabels()
	{
		// Both dates are parsed with DateTime.Parse, which throws FormatException on unreadable
		// text, and are converted to UTC and back to local time before display.
		DateTime postedDate = DateTime.Parse(GetStringForKey(cellDetails,"posted_date"));
		DateTime utcDate;
		utcDate = postedDate.ToUniversalTime();
		DateTime createdDate = utcDate.ToLocalTime();
		createdOnLabel.text = createdDate.ToString();
		
		DateTime lastPostDate = DateTime.Parse(GetStringForKey(cellDetails,"last_reply_date"));
		utcDate = lastPostDate.ToUniversalTime();
		DateTime lastDate = utcDate.ToLocalTime();
		lastPostDateLabel.text = lastDate.ToString ();
	}
	
	void UpdateAvatar()
	{
		string avatarIconKey = GetStringForKey(cellDetails,"avatar");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(avatarIconKey,this);
	}

	void UpdateButtons()
	{
		// A crew forum shows delete at player level 2 or above; a cartel forum shows it only at
		// exactly level 3. Example: level 2 in a cartel forum hides the button. Every other case
		// hides it.
		if (forumType == ForumType.ForumTypeCrew && UserManager.instance.playerLevel >= 2)
		{
			deleteThreadButton.SetActive(true);
		}
		else if (forumType == ForumType.ForumTypeCartel && UserManager.instance.playerLevel == 3)
		{
			deleteThreadButton.SetActive(true);
		}
		else
		{
			deleteThreadButton.SetActive(false);
		}
	}

	public override void CellClicked()
	{
		base.CellClicked();
		Dictionary<string,string> tmpDictionary = new Dictionary<string, string>();
		tmpDictionary.Add("id",cellID);
		tmpDictionary.Add("thread_name",GetStringForKey(cellDetails,"title"));
		// Unity's SendMessage calls ThreadCellClicked on the owner's components, with a dictionary
		// holding the thread's id and title.
		tableOwner.SendMessage("ThreadCellClicked",tmpDictionary);
	}

	public void GoToProfileButtonPushed()
	{
		if (GetIntegerForKey(cellDetails,"users_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"users_id"));
		}
	}

	public void DeleteThreadButtonPushed()
	{
		// The identifier confirm_delete_thread is what ConfirmButtonClicked checks. Setting
		// popupInterface to this routes the answer back to this cell.
		ConfirmPopup popup = (ConfirmPopup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, string.Empty, "confirm_delete_thread", "OK", "Cancel", "Result");
		popup.UpdateTitleLabel("Delete Thread");
		popup.UpdateBodyTextLabel("Are you sure");
		popup.popupInterface = this;
	}
	#region IDownloadImage implementation
	
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	
	#endregion
	#region IPopup implementation
	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary<string,string> paramsDict)
	{
		// Only an OK on this cell's delete popup sends DeleteForumThread, with cellID as
		// threads_id.
		if (okClicked && sender.identifier == "confirm_delete_thread")
		{
			Dictionary<string,string> tmpParamDict = new Dictionary<string, string>();
			tmpParamDict.Add("threads_id",cellID);
			tableOwner.SendMessage("DeleteForumThread",tmpParamDict);
		}
	}
	#endregion
}
