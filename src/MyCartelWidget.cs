/*
 * Shows the user's cartel summary (avatar, reputation bar, rank, description, news count) and the
 * actions the user's level allows: leave or disband, message all, edit description and upload
 * avatar. RefreshData requests list_cartel_details, and the handler stores the first element in
 * receivedDataJSON. UpdateAvatar, UpdateLabelsAndSprites, UpdateButtons and
 * LeaveDisbandButtonPushed all read that element, so they need a completed load first. Each action
 * opens a popup with a string identifier and this widget as its interface; on OK,
 * ConfirmButtonClicked matches the identifier and calls the matching Do method. Each Do method
 * sends its request only when ShouldChangeMyCrewViewForActiveSelection returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyCartelWidget : GeneralWidget, IDownloadImage, IPopup, IUploadImage {




	[Header("MyCartelWidget")]
	public UITexture avatarImageTexture;

	public NotificationsNo newsNotification;


	[Header("Labels")]
	public UILabel averageRepValueLabel;
	public UILabel averageRankValueLabel;
	public UILabel leaveDisbandCartelButtonLabel;
	public UILabel descriptionLabel;


	[Header("Buttons")]
	public UIButton messageAllButton;
	public UIButton descriptionButton;
	public UIButton donNewsButton;
	public UIButton leaveCartelButton;


	[Header("Status Bar Elements")]
	public UIWidget repStatusRedBkSprite; // To be modified using the width.
	public UIWidget repStatusGrayBkSprite;




	private GameObject delegateReference;
	
	/// <summary>
	/// First element of the last list_cartel_details reply; null until one arrives.
	/// </summary>
	private JSONObject receivedDataJSON;



	
	public void RefreshData(){
		
		GetDataFromServer();
		
	}
	
	public void SetDelegateRef(GameObject newDelegateRef){
		delegateReference = newDelegateRef;
	}
	
	
	private void GetDataFromServer(){

		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("cartel_id", UserManager.instance.cartelID);
		ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "list_cartel_details", paramsDict);
		
	}
	
	public void MCartel_Unity_list_cartel_details(JSONObject serverData){


		// Only element 0 is kept, while the news count below is read from the reply itself, not
		// from this element.
		receivedDataJSON = serverData[0];
		UpdateWidget(receivedDataJSON);



		//New News
		newsNotification.UpdateWithNo(GetIntegerForKey(serverData, "news_no"));
		

		// These three read receivedDataJSON, so they must run after it is assigned above.
		UpdateAvatar();
		UpdateLabelsAndSprites();
		UpdateButtons();

		

	}





	private void DoLeaveCartel(Dictionary<string, string> serverRequestDict){

		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		if(!activeSelectionChanged){
			ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "leave_the_cartel", serverRequestDict);
		}

	}
	
	public void MCartel_Unity_leave_the_cartel(JSONObject serverData){
		
		string accepted = GetStringForKey(serverData, "accepted");
		// A reply with accepted equal to the string 0 leaves this view as it is.
		if(!accepted.Equals("0")){
			//If it is not zero means it left the cartel, show the form again!!!
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeFormCartel, "1");
		}
		
	}

	private void DoDisbandCartel(){

		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		if(!activeSelectionChanged){
			ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "disband_cartel");
		}

	}
	
	public void MCartel_Unity_disband_cartel(JSONObject serverData){
		
		string accepted = GetStringForKey(serverData, "accepted");
		if(!accepted.Equals("0")){
			//If it is not zero means it left the cartel, show the form again!!!
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeFormCartel, "1");
		}
		
	}


	private void DoSendMessageToCartel(Dictionary<string, string> serverRequestDict){

		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		if(!activeSelectionChanged){
			ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "send_news_to_cartel_capos_new", serverRequestDict);
		}

	}
	
	/// <summary>
	/// Nothing follows a sent message; the widget is not refreshed.
	/// </summary>
	public void MCartel_Unity_send_news_to_cartel_capos_new(JSONObject serverData){

	}


	private void DoUpdateCartelDescription(Dictionary<string, string> serverRequestDict){

		bool activeSelectionChanged = PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeMyCartel);
		if(!activeSelectionChanged){
			ServerManager.instance.DoRequest(gameObject, "MCartel_Unity", "update_description_cartel", serverRequestDict);
		}

	}
	
	public void MCartel_Unity_update_description_cartel(JSONObject serverData){
		
		// Reloads so the new description comes back from the server.
		RefreshData();
		
	}




	private void UpdateAvatar(){
		
		string avatarURL = GetStringForKey(receivedDataJSON, "avatar");
		// An empty avatar value leaves the current texture in place.
		if(!IsNullOrEmpty(avatarURL)){
			avatarImageTexture.mainTexture = GameManager.instance.GetImage(avatarURL, this, true, "default");
		}

		
	}
	
	private void UpdateLabelsAndSprites(){


		JSONObject reputation = receivedDataJSON["reputation"];
		int repPoints = GetIntegerForKey(reputation, "rep_points");
		int totalRepPoints = GetIntegerForKey(reputation, "next_level_rank_points");



		averageRepValueLabel.text = repPoints + "/" + totalRepPoints;
		// The gray background's width is the full bar, and the red sprite is sized as a share of
		// it.
		int maxWidth = repStatusGrayBkSprite.width;
		// Integer division runs before the float assignment, so the percent is truncated: 37 of
		// 120 gives 30, not 30.8. A zero total (no next level) shows a full bar.
		float percentOfRep = totalRepPoints > 0 ? repPoints*100/totalRepPoints : 100;
		// With a 200-wide gray bar and 30 percent, the red bar becomes 200*30/100 = 60.
		int widthForValue = (int)(maxWidth*percentOfRep/100.0f);
		repStatusRedBkSprite.width = widthForValue;


		averageRankValueLabel.text = GetStringForKey(reputation, "rank_name");


		// Only the label's current text is tested, so it must already hold the description before
		// this runs; empty or none is replaced by a placeholder.
		if(descriptionLabel.text.Equals(string.Empty) || descriptionLabel.text.Equals("none")){
			descriptionLabel.text = "No description available right now.";
		}


		
		
	}

	private void UpdateButtons(){
		
		// playerLevel below 2 hides all four buttons, exactly 2 shows news and leave, and anything
		// above 2 shows all four.
		if(UserManager.instance.playerLevel<2){ //Basic
			messageAllButton.gameObject.SetActive(false);
			descriptionButton.gameObject.SetActive(false);
			donNewsButton.gameObject.SetActive(false);
			leaveCartelButton.gameObject.SetActive(false);
		}else if(UserManager.instance.playerLevel==2){ // CAPO MENU
			messageAllButton.gameObject.SetActive(false);
			descriptionButton.gameObject.SetActive(false);
			donNewsButton.gameObject.SetActive(true);
			leaveCartelButton.gameObject.SetActive(true);
		}else{ // DON MENU
			messageAllButton.gameObject.SetActive(true);
			descriptionButton.gameObject.SetActive(true);
			donNewsButton.gameObject.SetActive(true);
			leaveCartelButton.gameObject.SetActive(true);
		}


		// A crew count of exactly 1 relabels the button to Disband; LeaveDisbandButtonPushed
		// repeats this test so the label and the popup agree.
		int numberOfCrews = GetIntegerForKey(receivedDataJSON, "No Crews");
		if(numberOfCrews==1){
			//If player is the Don and is alone in the Cartel he should do disband.
			leaveDisbandCartelButtonLabel.text = "Disband Cartel";
		}else{
			leaveDisbandCartelButtonLabel.text = "Leave Cartel";
		}
		
		
	}



	
	public void UpdateAvatarButtonPushed(){
		
		// The identifier confirm_upload_avatar is matched in ConfirmButtonClicked, which starts
		// the upload on OK.
		ConfirmPopup popupConfirm = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, string.Empty, "confirm_upload_avatar",
		                                                                           "OK", "Cancel", 
		                                                                           "Result");
		popupConfirm.popupInterface = this;
		popupConfirm.UpdateTitleLabel("Alert");
		popupConfirm.UpdateBodyTextLabel("WARNING: Avatar's may not contain nude, pornographic, racist or obscene elements.");

	}

	public void CapoNewsButtonPushed(){


		JSONObject jsonObjTmp = new JSONObject();
		jsonObjTmp.AddField("class", "MCartel_Unity");
		jsonObjTmp.AddField("event", "news");
		
		// The web view popup receives only a class and event pair, MCartel_Unity and news.
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, jsonObjTmp, "default");
	}

	public void MessageAllButtonPushed(){
		
		TextFieldType4Popup popupConfirm = (TextFieldType4Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTextFieldType4, string.Empty, "message_all", "OK", "Cancel", "Result");
		popupConfirm.popupInterface = this;
		popupConfirm.UpdateTitleLabel("Send Message To All");
		popupConfirm.UpdatePopupButtons("Send", "Cancel");
		// The message length is limited to 1 to 1000 characters; the description popup allows 1 to
		// 150.
		popupConfirm.SetTheMinAndMaxCharsAllowed(1, 1000);
		
	}

	
	public void LeaveDisbandButtonPushed(){
		
		// Reads the stored details, so this needs a completed load; any count other than 1,
		// including 0, takes the leave path.
		int numberOfCrews = GetIntegerForKey(receivedDataJSON, "No Crews");
		if(numberOfCrews==1){
			//If player is the Don and is alone in the Cartel he should do disband.
			
			string messageBodyString = "Are you sure you want to disband the cartel?";

			ConfirmPopup popupConfirm = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, messageBodyString, "disband_cartel", "OK", "Cancel", "Result");
			popupConfirm.popupInterface = this;
			popupConfirm.UpdateTitleLabel("Disband Cartel");
			popupConfirm.UpdatePopupButtons("Yes", "No");
			
			
		}else{
			//Player just leaves the cartel.
			
			string messageBodyString = "Are you sure you want to leave the cartel?";

			ConfirmPopup popupConfirm = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, messageBodyString, "leave_cartel", "OK", "Cancel", "Result");
			popupConfirm.popupInterface = this;
			popupConfirm.UpdatePopupButtons("Yes", "No");
			
			
		}
		
		
	}
	
	
	public void DescriptionButtonPushed(){
		
		TextFieldType4Popup popupConfirm = (TextFieldType4Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTextFieldType4, string.Empty, "description",
		                                                                                                               "OK", "Cancel", 
		                                                                                                               "Result");
		popupConfirm.popupInterface = this;
		popupConfirm.UpdateTitleLabel("Update Cartel Description");
		popupConfirm.UpdatePopupButtons("Update", "Cancel");
		popupConfirm.SetTheMinAndMaxCharsAllowed(1, 150);
		
		
	}
	
	
	
	
	//Delegate Methods
	
	public void ImageLoaded(Texture2D tmpTexture, string identifier){
		avatarImageTexture.mainTexture = tmpTexture;
	}
	
	/// <summary>
	/// The uploaded path is loaded through GetImage with this widget as the download interface, so
	/// ImageLoaded can later replace the texture set here.
	/// </summary>
	public void ImageUploaded(JSONObject result){
		Log("Image uploaded: " + result);
		
		string path = GetStringForKey(result, "Avatar Path");
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(path, this, true, "default");
		
		
		
	}
	
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict){

		// Cancel does nothing, and identifiers not listed below are ignored.
		if(okClicked){
			
			Dictionary<string, string> paramsCollected = new Dictionary<string, string>();


			if(sender.identifier == "leave_cartel"){

				// Leaving sends the user's crew_id, while disbanding sends no parameters at all.
				paramsCollected.Add("crew_id", UserManager.instance.crewID);
				DoLeaveCartel(paramsCollected);


			}else if(sender.identifier == "disband_cartel"){

				DoDisbandCartel();

			}else if(sender.identifier == "message_all"){

				paramsCollected.Add("cartel_id", UserManager.instance.cartelID);
				// Indexing throws KeyNotFoundException if the popup's dictionary lacks
				// textfield_value, so the text popups must fill that key.
				paramsCollected.Add("message", paramsDict["textfield_value"]);
				DoSendMessageToCartel(paramsCollected);

			}else if(sender.identifier == "description"){

				paramsCollected.Add("cartel_id", UserManager.instance.cartelID);
				paramsCollected.Add("description", paramsDict["textfield_value"]);
				DoUpdateCartelDescription(paramsCollected);

			}else if(sender.identifier == "confirm_upload_avatar"){
				
				GameManager.instance.restartApp = false; // To use this method for updating while the app is running.	
				// The image is picked from the saved photos album, and the result comes back
				// through ImageUploaded.
				GameManager.instance.UploadImage(this, AvatarType.AvatarTypeCartel, Tastybits.NativeGallery.ImagePickerType.UIImagePickerControllerSourceTypeSavedPhotosAlbum);	
				
			}
			
		}
		
	}




}
