/*
 * Shows the player's own profile from fields cached on UserManager and lets the player change the
 * motto and avatar. UpdateServerInfo registers the panel with UserManager and asks for fresh basic
 * info. UserInfoUpdated then refreshes the stat labels, accolades, motto, avatar and
 * special-attribute table in turn. Motto and avatar edits go through popups whose OK answer
 * arrives in ConfirmButtonClicked, where the popup identifier tells them apart. A saved motto
 * triggers a full refresh, while an uploaded avatar only redraws the avatar. Most other buttons
 * just open another panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyProfilePanel : GeneralPanel, IUserManager, IPopup, IUploadImage, IDownloadImage
{
   
	[Header("MyProfilePanel")]
	public AccoladesPanel accoladesPanel;
	public UILabel crewNameValueLabel;
	public UILabel cartelNameValueLabel;
	public UILabel attDefValueLabel;
	public UILabel inJailAttackDefenceLabel;
	public UILabel heatStatusLabel;
	public UILabel slotsValueLabel;
	public UILabel jailBossLabel;
	public UILabel storageValueLabel;
	public UILabel transportValueLabel;
	public UILabel accountCreatedLabel;
	public UILabel weaponsMasterLabel;
	public GameObject noMottoWidget;
	public UILabel mottoTextLabel;
	public UIButton myMentorBtn;
	
	
	[Header("Avatar")]
	public UISprite tmpAvatarImage;
	public UISprite avatarUpdatedImage;
	public UITexture avatarImageTexture;
	
	[Header("Special attributes")]
	public UILabel noSpecialAttributesLabel;
	public GameObject specialAttributesTable;
	
	
	public override string GetPanelTitle()
	{
		return "My Profile";
	}
	
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeMyProfile;
	}
	
	
	public override  void UpdateServerInfo(bool isBackBtn = false)
	{
		// Registering first puts this panel among UserManager's delegates before the info is
		// requested.
		UserManager.instance.registerDelegate(this);
		UserManager.instance.UpdateUserBasicInfo( true);
	}
	
	
	
	void DoSaveMotto(Dictionary<string, string> serverRequestDict)
	{
		// Sends the motto dictionary built in ConfirmButtonClicked to the save_motto action of
		// MUsers.
		ServerManager.instance.DoRequest(gameObject, "MUsers", "save_motto", serverRequestDict, string.Empty, true);
	}
	
	public void MUsers_save_motto(JSONObject  serverData)
	{
		// After a save, the whole profile is fetched again rather than patched locally, so the
		// motto shown is the server's copy.
		UpdateServerInfo();
	}

	/// <summary>
	/// Only UpdatePanel and the accolades panel take the raw userData; the other steps read the
	/// cached fields on UserManager.
	/// </summary>
	public void UserInfoUpdated(JSONObject  userData)
	{
		UpdatePanel(userData);
		UpdateLabels();
		accoladesPanel.UpdateAccolades(userData);
		UpdateMotto();
		UpdateAvatar();
		UpdateSpecialAttributes();
	}
	
	void UpdateLabels()
	{
		crewNameValueLabel.text = UserManager.instance.crewName;
		cartelNameValueLabel.text = UserManager.instance.cartelName;
		// Each pair is formatted with "n0", which gives group separators and no decimals, e.g.
		// 12345 and 678 give "12,345/678" under an English culture.
		attDefValueLabel.text = UserManager.instance.attack.ToString("n0")+"/"+ UserManager.instance.defence.ToString("n0");
		inJailAttackDefenceLabel.text = UserManager.instance.jailAttack.ToString("n0")+"/"+ UserManager.instance.jailDefence.ToString("n0");
		heatStatusLabel.text = UserManager.instance.heatStatus;
		slotsValueLabel.text = UserManager.instance.slotsAvailable.ToString("n0")+"/"+ UserManager.instance.slotsTotal.ToString("n0");
		// The label is reset to NO on every refresh and becomes YES only when the flag is set, so
		// an earlier YES never lingers.
		jailBossLabel.text = "NO";
		if (UserManager.instance.isJailBoss)
        {
			jailBossLabel.text = "YES";
		}
		storageValueLabel.text = UserManager.instance.storageAvailable.ToString("n0")+"/"+ UserManager.instance.storageTotal.ToString("n0");
		transportValueLabel.text = UserManager.instance.transportAvailable.ToString("n0")+"/"+ UserManager.instance.transportTotal.ToString("n0");
		accountCreatedLabel.text = UserManager.instance.accountCreated;
		weaponsMasterLabel.text = "NO";
		if (UserManager.instance.isWeaponMaster)
		{
			weaponsMasterLabel.text = "YES";
		}
		
		// With mentorID 0 the button is disabled; any other value enables it.
		if (UserManager.instance.mentorID == 0)
        {
			DisableButton(myMentorBtn);
		}
        else
        {
			EnableButton(myMentorBtn);
		}
	}

	
	void UpdateMotto()
	{
		// An empty motto shows the placeholder widget instead of the label; the label text is only
		// written when there is a motto, so while hidden it may keep an older value.
		if (UserManager.instance.mottoText.Length == 0)
		{
			noMottoWidget.gameObject.SetActive(true);
			mottoTextLabel.gameObject.SetActive(false);
		}
		else
		{
			noMottoWidget.gameObject.SetActive(false);
			mottoTextLabel.gameObject.SetActive(true);
			mottoTextLabel.text = UserManager.instance.mottoText;
		}
	}
	
	void UpdateAvatar()
	{
		GeneralScript.Log("Update Avatar: "+UserManager.instance.avatarURL);
		// With no avatar URL the temporary sprite is shown. Otherwise the texture is requested
		// from GameManager with this panel as receiver and the identifier "player_avatar", which
		// ImageLoaded checks when a texture arrives.
		if (UserManager.instance.avatarURL.Length == 0)
		{
			avatarUpdatedImage.gameObject.SetActive(false);
			tmpAvatarImage.gameObject.SetActive(true);
			avatarImageTexture.gameObject.SetActive(false);
		}
		else
		{
			avatarUpdatedImage.gameObject.SetActive(true);
			tmpAvatarImage.gameObject.SetActive(false);
			avatarImageTexture.gameObject.SetActive(true);
			avatarImageTexture.mainTexture = GameManager.instance.GetImage(UserManager.instance.avatarURL, this, true, "player_avatar");
		}
	}

	public void UpdateSpecialAttributes()
    {
		// The table gets the list and this panel's GameObject as owner; with an empty list the
		// placeholder label is shown and the table is hidden, not cleared.
		if (UserManager.instance.specialAttributesList.Count > 0)
        {
			noSpecialAttributesLabel.gameObject.SetActive(false);
			specialAttributesTable.gameObject.SetActive(true);
			specialAttributesTable.GetComponent<GeneralTableView>().TableView_UpdatTableWithOwnerRef(UserManager.instance.specialAttributesList, gameObject);
		}
        else
        {
			noSpecialAttributesLabel.gameObject.SetActive(true);
			specialAttributesTable.gameObject.SetActive(false);
		}
    }
	
	
	public void InventoryButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeInventory);
	}

	public void StorageButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeStorage);
	}
	
	public void WeaponsConfigurationButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeWeaponsConfigurationList);
	}
		
	public void ReputationButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeReputation);
	}

	public void StreetCredButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeStreetCred);
	}

	public void MyMentorButtonPushed()
	{
		// The check is repeated here, so a click cannot open a profile for id 0 or below; the id
		// goes to the other-player panel as a string.
		if (UserManager.instance.mentorID > 0)
        {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, UserManager.instance.mentorID.ToString());
		}
	}

	
	public void AchievementsButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeAchievements);
	}

	public void FacebookButtonPushed()
	{
	}
	
	public void TwitterButtonPushed()
	{
	}

	public void MottoOverlayButtonPushed()
	{
		// ConfirmButtonClicked matches the identifier "update_motto" when OK is pressed; the
		// 100-character limit is set on the popup as well as stated in its text.
		TextFieldType3Popup tmpPanel = (TextFieldType3Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTextFieldType3, string.Empty, "update_motto", "OK", "Cancel");
		tmpPanel.popupInterface = this;
		tmpPanel.UpdateTitleLabel("Update Status");
		tmpPanel.UpdateBodyTextLabel("Enter your new status." + System.Environment.NewLine + "Maximum characters allowed is 100");
		tmpPanel.SetTheMaximumCharsAllowed(100);
	}

	
	public void AvatarOverlayButtonPushed()
	{
		// The content warning comes first; the image picker opens only after OK, under the
		// identifier "confirm_upload_avatar".
		ConfirmPopup tmpPanel = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, string.Empty, "confirm_upload_avatar", "OK", "Cancel");
		tmpPanel.popupInterface = this;
		tmpPanel.UpdateTitleLabel("Alert");
		tmpPanel.UpdateBodyTextLabel("WARNING: Avatar's may not contain nude, pornographic, racist or obscene elements.");
	}

	public void ShowAccoladesHelp()
	{
		JSONObject json = new JSONObject();
		// The help web view is told its type and page through a JSON object.
		json.AddField("type", "help");
		json.AddField("page", "accolades");
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, json);
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		// Cancel does nothing; on OK the popup identifier picks the action. The motto branch
		// expects paramsDict to hold textfield_value.
		if (okClicked)
        {
			Dictionary<string, string> requestParamDict = new Dictionary<string, string>();
			
			if (sender.identifier == "update_motto")
			{
				requestParamDict.Add("motto", paramsDict["textfield_value"]);
				DoSaveMotto(requestParamDict);
			}
			else if (sender.identifier == "confirm_upload_avatar")
			{
				// restartApp is cleared before the saved-photos picker opens; the upload result
				// comes back through ImageUploaded.
				GameManager.instance.restartApp = false;
				GameManager.instance.UploadImage(this, AvatarType.AvatarTypePlayer, Tastybits.NativeGallery.ImagePickerType.UIImagePickerControllerSourceTypeSavedPhotosAlbum);
			}
			
		}
		
	}

	public void ImageUploaded(JSONObject result)
	{
		GeneralScript.Log("Image uploaded: " + result);
		if (result == null)	// the pick was cancelled: the avatar stays
			return;
		// The new path is read from the "Avatar Path" key and stored on UserManager, where
		// UpdateAvatar reads it.
		UserManager.instance.avatarURL = GetStringForKey(result, "Avatar Path");
		UpdateAvatar();
	}
	
	
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		// Only textures requested as "player_avatar" replace the avatar; other identifiers are
		// ignored.
		if (identifier == "player_avatar")
		{
			avatarImageTexture.mainTexture = tmpTexture;
		}
	}



	
}
