/*
 * Drives the crew summary panel: it loads crew details, draws the avatar, reputation bar, rank and
 * buttons, and turns button presses into popups whose confirmations become server requests. A
 * refresh requests list_crew_details_cw, and the handler stores element 0 in receivedDataJSON,
 * which the UI updaters and later button handlers all read. Popups are opened with string
 * identifiers, and ConfirmButtonClicked dispatches on those identifiers to leave, disband,
 * message, describe or upload an avatar. Each server action passes the panel manager check first;
 * leave and disband switch to the join-or-form panel on success, and a description update reloads
 * the details.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCrewWidget : GeneralWidget, IDownloadImage, IPopup, IUploadImage 
{
	[Header ("MyCrewWidget")]
	public UITexture avatarImageTexture;
	public NotificationsNo newsNotification;

	[Header ("Labels")]
	public UILabel averageRepValueLabel;
	public UILabel averageRankValueLabel;
	public UILabel	leaveDisbandCrewButtonLabel;
	public UILabel	descriptionLabel;

	[Header ("Buttons")]
	public UIButton messageAllButton;
	public UIButton descriptionButton;

	[Header ("Status Bar Elements")]
	public UIWidget repStatusRedBkSprite;
	public UIWidget repStatusGrayBkSprite;

	private GameObject	delegateReference;

	/// <summary>
	/// Holds element 0 of the last details response; button handlers read no_members and
	/// description from it, so they see only the most recent refresh.
	/// </summary>
	private JSONObject receivedDataJSON;

	// MARK: - Widget Handling

	public void RefreshData()
	{
		GetDataFromServer ();
	}
	
	public void SetDelegateRef(GameObject newDelegateRef)
	{
		delegateReference = newDelegateRef;
	}
	
	private void GetDataFromServer()
	{
		var serverRequestDict = new Dictionary <string, string> ();
		serverRequestDict.Add ("crew_id", UserManager.instance.crewID);
		
		ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "list_crew_details_cw", serverRequestDict);
	}
	
	public void MCrew_Unity_list_crew_details_cw (JSONObject serverData)
	{
		// Must be assigned before the three updaters below, which read it instead of taking a
		// parameter.
		receivedDataJSON = serverData [0];
		UpdateWidget (receivedDataJSON);
		// The news count is read from the whole response, not from element 0.
		newsNotification.UpdateWithNo(GetIntegerForKey(serverData, "news_no"));

		UpdateAvatar ();
		UpdateLabelsAndSprites ();
		UpdateButtons ();
	}

	private void DoLeaveCrew ()
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "leave_the_crew");
		}
	}

	public void MCrew_Unity_leave_the_crew (JSONObject serverData)
	{		
		var successStatus = GetStringForKey (serverData, "accepted");
		// Any accepted value other than "0" counts as having left, and the view switches to the
		// join-or-form panel.
		if (!successStatus.Equals ("0")) {
			// show join crew panel to crew member
			PanelsManager.instance.ShowPanel (PanelType.PanelTypeCrewJoinOrForm, "1");
		}
	}

	private void DoDisbandCrew ()
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "disband_crew");
		}
	}
	
	public void MCrew_Unity_disband_crew (JSONObject serverData)
	{
		var successStatus = GetStringForKey (serverData, "success");
		// Disband is checked differently from leave: only a success value of exactly "YES"
		// switches panels.
		if (successStatus.Equals ("YES")) {
			// show join crew panel to crew leader
			PanelsManager.instance.ShowPanel (PanelType.PanelTypeCrewJoinOrForm, "1");
		}
	}

	private void DoSendMessageToCrew (Dictionary<string, string> serverRequestDict)
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "send_news_to_crew_new", serverRequestDict);
		}
	}

	/// <summary>
	/// Nothing is refreshed or shown after a crew message is sent.
	/// </summary>
	public void MCrew_Unity_send_news_to_crew_new (JSONObject serverData)
	{
	}

	private void DoUpdateCrewDescription (Dictionary<string, string> serverRequestDict)
	{
		// Check if can do this request
		if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection (PanelType.PanelTypeMyCrew)) {
			// Do Server request
			ServerManager.instance.DoRequest (gameObject, "MCrew_Unity", "update_description_crew", serverRequestDict);
		}
	}

	public void MCrew_Unity_update_description_crew (JSONObject serverData)
	{
		// The response is ignored, and the crew details are requested again.
		RefreshData ();
	}

	// MARK: - UI Handling

	private void UpdateAvatar ()
	{
		var tmpAvatarPath = GetStringForKey (receivedDataJSON, "avatar");
		// With no avatar path, the texture is left as it is; otherwise this widget is passed
		// along, and its ImageLoaded also sets the same texture.
		if (!IsNullOrEmpty (tmpAvatarPath)) {
			avatarImageTexture.mainTexture = GameManager.instance.GetImage (tmpAvatarPath, this);
		}
	}

	private void UpdateLabelsAndSprites ()
	{
		// update crew level labels
		var reputationJSON = receivedDataJSON ["reputation"];
		var playerRepPoints = GetIntegerForKey (reputationJSON, "rep_points");
		var nextRankLevelPoints = GetIntegerForKey (reputationJSON, "next_level_rank_points");
		// Shown as points over next-level points; for example, 45 and 200 give "45/200".
		var currentPointsPerNextLevelPoints = playerRepPoints + "/" + nextRankLevelPoints;
		averageRepValueLabel.text = currentPointsPerNextLevelPoints;
		
		// update crew level progress sprite
		var maxLevelSpriteWidth = repStatusGrayBkSprite.width;
		// Integer percentage, e.g. 45 of 200 points gives 22, so the bar is 22% of the gray width;
		// a next-level value of 0 (no next level) gives a full bar.
		var levelProgressBarPercentage = nextRankLevelPoints > 0 ? (playerRepPoints * 100) / (nextRankLevelPoints) : 100;
		// The bar width scales the gray background width: with a gray width of 300 and 22 percent,
		// 300 * 22 / 100.0 is 66.0, cast to 66.
		var levelProgressSpriteWith = (int)(maxLevelSpriteWidth * levelProgressBarPercentage / 100.0f);
		repStatusRedBkSprite.width = levelProgressSpriteWith;
		
		// update crew current level rank label
		averageRankValueLabel.text = GetStringForKey (reputationJSON, "rank_name");

		// update crew description
		if (descriptionLabel.text.Equals (string.Empty) || descriptionLabel.text.Equals ("none")) {
			descriptionLabel.text = "No description available right now.";
		}
	}

	private void UpdateButtons ()
	{
		var playerLevel = UserManager.instance.playerLevel;
		// Players below level 2 get neither the message-all button nor the description button.
		if (playerLevel < 2) {
			messageAllButton.gameObject.SetActive (false);
			descriptionButton.gameObject.SetActive (false);
		} else {
			messageAllButton.gameObject.SetActive (true);
			descriptionButton.gameObject.SetActive (true);
		}

		var numberOfMembers = GetIntegerForKey (receivedDataJSON, "no_members");
		// A member count of exactly 1 offers disband; any other count, 0 included, offers leave,
		// and LeaveDisbandButtonPushed applies the same test.
		if (numberOfMembers == 1) {
			leaveDisbandCrewButtonLabel.text = "Disband Crew";
		} else {
			leaveDisbandCrewButtonLabel.text = "Leave Crew";
		}
	}

	// MARK: - Buttons Handling

	public void UpdateAvatarButtonPushed()
	{
		// Show confirmation popup before upload avatar image
		var confirmPopup = PanelsManager.instance.ShowPopup (PopupType.PopupTypeConfirm, string.Empty, "confirm_upload_avatar", "OK", "Cancel", "Result") as ConfirmPopup;
		// Registers this widget, an IPopup, as the popup's handler; the "confirm_upload_avatar"
		// identifier is what ConfirmButtonClicked tests.
		confirmPopup.popupInterface = this;
		confirmPopup.UpdateTitleLabel ("Alert");
		confirmPopup.UpdateBodyTextLabel ("WARNING: Avatar's may not contain nude, pornographic, racist or obscene elements.");
	}

	public void CapoNewsButtonPushed ()
	{
		// The webview popup gets a class and event pair, here MCrew_Unity and news.
		var paramDict = new JSONObject ();
		paramDict.AddField ("class", "MCrew_Unity");
		paramDict.AddField ("event", "news");
		
		// Show webview popup
		PanelsManager.instance.ShowPopup (PopupType.PopupTypeWebView, paramDict, "default");
	}

	public void MessageAllButtonPushed()
	{
		var textFieldPopup = PanelsManager.instance.ShowPopup (PopupType.PopupTypeTextFieldType4, string.Empty, "message_all", "OK", "Cancel", "Result") as TextFieldType4Popup;
		textFieldPopup.popupInterface = this;
		textFieldPopup.UpdateTitleLabel ("Send Message To All");
		textFieldPopup.UpdatePopupButtons ("Send", "Cancel");
		// Crew messages must be 1 to 1000 characters; the description popup below allows 1 to 150.
		textFieldPopup.SetTheMinAndMaxCharsAllowed (1, 1000);
	}

	public void LeaveDisbandButtonPushed()
	{
		// Re-reads no_members from the stored details, using the same single-member test as
		// UpdateButtons so the label and the action agree.
		var numberOfMembers = GetIntegerForKey (receivedDataJSON, "no_members");
		if (numberOfMembers == 1) {
			var messageBodyString = "Are you sure you want to disband the crew?";
			var confirmPopup = PanelsManager.instance.ShowPopup (PopupType.PopupTypeConfirm, messageBodyString, "disband_crew", "OK", "Cancel", "Result") as ConfirmPopup;
			confirmPopup.UpdateTitleLabel ("Disband Crew");
			confirmPopup.popupInterface = this;
			confirmPopup.UpdatePopupButtons ("Yes", "No");
		} else {
			// player is not the only member - leave crew
			var messageBodyString = "Are you sure you want to leave the crew?";
			var confirmPopup = PanelsManager.instance.ShowPopup (PopupType.PopupTypeConfirm, messageBodyString, "leave_crew", "OK", "Cancel", "Result") as ConfirmPopup;
			confirmPopup.popupInterface = this;
			confirmPopup.UpdatePopupButtons ("Yes", "No");
		}
	}

	public void DescriptionButtonPushed()
	{
		var textFieldPopup = PanelsManager.instance.ShowPopup (PopupType.PopupTypeTextFieldType4, string.Empty, "description", "OK", "Cancel", "Result") as TextFieldType4Popup;
		textFieldPopup.popupInterface = this;
		textFieldPopup.UpdateTitleLabel ("Update Crew Description");
		textFieldPopup.UpdatePopupButtons ("Update", "Cancel");
		// Prefills the field with the description from the last details response.
		textFieldPopup.UpdatTextFieldValue (GetStringForKey (receivedDataJSON, "description"));
		textFieldPopup.SetTheMinAndMaxCharsAllowed (1, 150);
	}

	// MARK: - IDownloadImage Implementation

	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}
	
	// MARK: - IUploadImage Interface
	public void ImageUploaded(JSONObject result)
	{
		Log ("Image uploaded: " + result);
		var newAvatarPath = GetStringForKey (result, "Avatar Path");
		// Takes the new path from the "Avatar Path" field of the upload result and requests that
		// image for the avatar texture.
		avatarImageTexture.mainTexture = GameManager.instance.GetImage (newAvatarPath, this, true);
	}

	// MARK:	- IPopup interface delegate

	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary <string, string> paramsDict)
	{
		// Cancel does nothing; each identifier matches one given to ShowPopup by a button handler
		// above.
		if (okClicked) {
			if (sender.identifier == "leave_crew") {
				// Do leave crew
				DoLeaveCrew ();
			} else if (sender.identifier == "disband_crew") {
				// Do disband crew
				DoDisbandCrew ();
			} else if (sender.identifier == "message_all") {
				// Do send message to all
				var serverRequestDict = new Dictionary <string, string> ();
				serverRequestDict.Add ("crew_id", UserManager.instance.crewID);
				// The popup's text arrives under textfield_value; a missing key would throw
				// KeyNotFoundException from the dictionary indexer.
				serverRequestDict.Add ("message", paramsDict["textfield_value"]);
				DoSendMessageToCrew (serverRequestDict);
			} else if (sender.identifier == "description") {
				// Do update crew description
				var serverRequestDict = new Dictionary <string, string> ();
				serverRequestDict.Add ("crew_id", UserManager.instance.crewID);
				serverRequestDict.Add ("description", paramsDict["textfield_value"]);
				DoUpdateCrewDescription (serverRequestDict);
			} else if (sender.identifier == "confirm_upload_avatar") {
				// Do upload image - Avatar type
				GameManager.instance.restartApp = false;
				// The image is picked from the saved photos album and uploaded as a crew avatar,
				// with this widget passed as the IUploadImage.
				GameManager.instance.UploadImage (this, AvatarType.AvatarTypeCrew, Tastybits.NativeGallery.ImagePickerType.UIImagePickerControllerSourceTypeSavedPhotosAlbum);
			}
		}
	}
}
