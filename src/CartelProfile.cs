/*
 * Shows one cartel's profile in two chained server calls. UpdateServerInfo stores the cartel ID
 * and asks for its crews. When that list is non-empty, a second call fetches the cartel details,
 * and that reply fills the header, avatar, join button and crew table together. The stored cartel
 * ID is reused by the details call and by the join request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CartelProfile : GeneralPanel, IDownloadImage {

	[Header("CartelProfile")]
	public GameObject joinCartelButton;
	public UITexture avatarImageTexture;


	/// <summary>
	/// Crew rows from the first reply. They are held until the details reply arrives, because the
	/// table is filled only then.
	/// </summary>
	List<JSONObject> tableDataList;
	Dictionary<string,string> serverRequest;

	JSONObject cartelDetailsData;
	/// <summary>
	/// Set by UpdateServerInfo. It must be set before GetCartelDetails or JoinCartelButtonPushed
	/// run, since both read it.
	/// </summary>
	string targetCartelID;

	
	//---------------------------//
	#region GENERAL PANEL METHODS
	override public string GetPanelTitle() {
		return "Cartel Profile";
	}
	
	override public PanelType GetPanelType() {
		return PanelType.PanelTypeCartelProfile;
	}
	
	override public void UpdateServerInfo(string newCartelID) {
		targetCartelID = newCartelID;
		
		serverRequest =  new Dictionary<string, string>();
		serverRequest.Add(SERVER_CLASS_HEADER_FIELDS.kCARTEL_ID,targetCartelID);
		
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 SERVER_COMMAND_LIST.kList_cartel_crews,
		                                 serverRequest);
	}

	/// <summary>
	/// An empty crew list stops the chain: no details request goes out, so the header, avatar,
	/// button and table keep what they showed before.
	/// </summary>
	public void MCartel_Unity_list_cartel_crews (JSONObject serverData) {
		
		tableDataList = serverData.list;

		// if it has data, then get detailed info
		if (tableDataList.Count > 0) {
			GetCartelDetails();
		}
	}
	#endregion
	//---------------------------//

	void GetCartelDetails() {
		serverRequest =  new Dictionary<string, string>();
		serverRequest.Add(SERVER_CLASS_HEADER_FIELDS.kCARTEL_ID,targetCartelID);
		
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 SERVER_COMMAND_LIST.kList_cartel_details,
		                                 serverRequest);
	}
	
	public void MCartel_Unity_list_cartel_details (JSONObject serverData) {
		// Only the first element of the details reply is used for the header, avatar and button.
		cartelDetailsData = serverData[0];
		UpdatePanel(cartelDetailsData);
		UpdateAvatar();
		UpdateButtons();
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableDataList,gameObject);
	}
	
	//---------------------------//
	void DoJoinCartel(Dictionary<string,string> serverRequestDict) {
	
		ServerManager.instance.DoRequest(gameObject,
		                                 SERVER_CLASS_LIST.kClass_MCartel_Unity,
		                                 SERVER_COMMAND_LIST.kInvites_request_cartel_cw,
		                                 serverRequestDict);
	}
	
	/// <summary>
	/// The join reply is ignored: the panel neither refreshes nor hides the button afterwards.
	/// </summary>
	public void MCartel_Unity_invites_request_cartel_cw (JSONObject serverData) {
	}

	
	//---------------------------//
	
	void UpdateAvatar() {
		string avatarPath = GetStringForKey(cartelDetailsData,SERVER_RESPONSE_KEYS.kAVATAR);
		// GetImage's return value is shown at once. When the loader calls ImageLoaded on this
		// object, that method replaces the texture.
		avatarImageTexture.mainTexture = GameManager.instance.GetImage(avatarPath,this,true);
	}
	
	void UpdateButtons() {
		// The button shows only when playerLevel is exactly 2 and the user's cartelID equals the
		// kNumNeg1 constant. Level 3 or higher hides it.
		if (UserManager.instance.playerLevel == 2 && UserManager.instance.cartelID.Equals(GENERAL_CONSTANTS.kNumNeg1)) {
			joinCartelButton.SetActive(true);
		} else {
			joinCartelButton.SetActive(false);
		}
	}
	//---------------------------//
	
	public void JoinCartelButtonPushed() {
		
		Dictionary<string,string> serverRequestDict =  new Dictionary<string, string>();
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kCREW_ID,UserManager.instance.crewID);
		serverRequestDict.Add(SERVER_CLASS_HEADER_FIELDS.kCARTEL_ID,targetCartelID);

		DoJoinCartel(serverRequestDict);
		
	}
	
	//---------------------------//
	// interface
	public void ImageLoaded (Texture2D tmpTexture, string identifier) {
		avatarImageTexture.mainTexture = tmpTexture;
	}
}
