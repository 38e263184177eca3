/*
 * Shows another player's profile and the actions the viewer can take on them. UpdateServerInfo
 * stores the player id and requests basic info. The reply is cached in otherPlayerInfoObj and
 * drives the accolades, avatar, labels, buttons and special attributes. Button handlers send
 * requests keyed by that id, and most replies re-request the profile so labels and button states
 * follow the change. Actions that need a choice or an amount open a popup with this panel as its
 * callback, and ConfirmButtonClicked routes the OK by the popup identifier.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class OtherPlayerProfilePanel : GeneralPanel, IPopup, IDownloadImage
{
	[Header("OtherPlayerProfilePanel")]
	public UITexture            avatarImage;
	public AccoladesPanel       accoladesPanel;

	[Header("Labels")]
	public UILabel              accountCreatedValueLabel;
	public UILabel              heatStatusLabel;
	public UILabel              fightsValueLabel;
	public UILabel              jailFightsValueLabel;
	public UILabel              onlineOfflineStatusLabel;

	[Header("Buttons")]
	public GameObject           goToCrewDetailsButtonGO;
	public GameObject           goToCartelDetailsButtonGO;
	public UIButton             sendDiamondsButton;
	public UIButton             chatButton;
	public UIButton             attackButton;
	public UIButton             sendMoneyButton;
	public UIButton             addFoeButton;
	public UIButton             tradeItemButton;
	public UIButton             tradeCommodityButton;
	public UIButton             hoodsBlocksButton;
	public UIButton             addFriendButton;
	public UIButton             crewInvitationButton;
	public UIButton             formCrewButton;
	public UIButton             voteButton;
	public UIButton             viewBlingButton;
	public UIButton             addMentorButton;
	public UIButton             blocksButton;

	[Header("Motto/Status")]
	public GameObject           noMottoWidget;       
	public UILabel              mottoTextLabel;

	[Header("Special attributes")]
	public UILabel              noSpecialAttributesLabel;
	public GameObject           specialAttributesTable;

	/// <summary>
	/// Id of the profile shown, set by UpdateServerInfo and sent with each request from this panel;
	/// it becomes "0" when UpdateServerInfo receives an empty id.
	/// </summary>
	string otherPlayerID;
	/// <summary>
	/// Last profile reply, null until the first one arrives. Button handlers read cached flags such
	/// as is_my_mentor and can_unblock from it, so they act on the state shown at the last refresh.
	/// </summary>
	JSONObject otherPlayerInfoObj = null;

	#region General Panel methods
	public override string GetPanelTitle()
	{
		return "Player Profile";
	}

	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeOtherPlayerProfile;
	}

	#endregion
	#region Communication with the server

	void UpdatePlayerInfo()
	{
		// An empty id sends nothing.
		if (!IsNullOrEmpty (otherPlayerID)) 
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("id", otherPlayerID.ToString());
			parameters.Add("requester_id", UserManager.instance.GetUserID().ToString());

			ServerManager.instance.DoRequest(gameObject, "MUsers", "list_basic_info_unity", parameters);
		}
	}
		
	/// <summary>
	/// Entry point with the id of the player to show; the reply to the request it makes is handled
	/// by MUsers_list_basic_info_unity, whose name pairs that request's module and action.
	/// </summary>
	public override void UpdateServerInfo(string otherPlayerIDTmp)
	{
		if (!IsNullOrEmpty(otherPlayerIDTmp))
		{
			otherPlayerID = otherPlayerIDTmp;

			UpdatePlayerInfo();
		}
		else
		{
			otherPlayerID = "0";
			GeneralScript.Log("otherPlayerID is NULL");
		}
	}

	public void MUsers_list_basic_info_unity(JSONObject serverData)
	{
		if (serverData.type == JSONObject.Type.ARRAY)
		{
			// An array reply is reduced to its first element before any field is read from it.
			serverData = serverData.list[0];
		}

		UpdatePanel(serverData);

		// Update the item inside the Ranking List, so the row can be properly updated
		if (sender != null && sender.GetComponent<TableViewCell_TheWorldPlayers>() != null)
			sender.GetComponent<TableViewCell_TheWorldPlayers>().UpdateQuickInfo(serverData);
		
		if (sender != null && sender.GetComponent<TableViewCell_FriendsFoes>() != null)
			sender.GetComponent<TableViewCell_FriendsFoes>().UpdateQuickInfo(serverData);

		// Update Accolades Panel
		otherPlayerInfoObj = serverData;
		accoladesPanel.UpdateAccolades(otherPlayerInfoObj);

		// GetImage returns the texture to show now; ImageLoaded replaces it when a download tagged
		// "main_avatar" reports back to this panel.
		avatarImage.mainTexture = GameManager.instance.GetImage(GetStringForKey(otherPlayerInfoObj, "avatar"), this, true, "main_avatar");

		UpdateLabels(otherPlayerInfoObj);
		UpdateButtons(otherPlayerInfoObj);

		UpdateSpecialAttributes(otherPlayerInfoObj);
	}

	#endregion
	#region Texture Downloaded

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		GeneralScript.Log("GOT IMAGE");

		if (identifier == "main_avatar")
			avatarImage.mainTexture = tmpTexture;
	}
	#endregion
	#region Local methods to handle buttons

	public void ShowFullAvatarButtonPushed()
	{
		// The full avatar is requested only when the profile has an avatar string, and the reply
		// opens the popup only when its avatar field is 1.
		if (!IsNullOrEmpty (GetStringForKey (otherPlayerInfoObj, "avatar")))
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("avatar_users_id", otherPlayerID.ToString());

			ServerManager.instance.DoRequest(gameObject, "MUtils", "load_full_avatar", parameters);
		}
	}

	public void OnChatPressed()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);			
		data.AddField("other_user_id" , otherPlayerID.ToString());
		data.AddField("nickname" , GetStringForKey (otherPlayerInfoObj, "nickname"));

		// The popup calls back with identifier "conversation_details", which ConfirmButtonClicked
		// accepts without acting.
		ConversationDetailsPopup popup = (ConversationDetailsPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConversationDetails, data, "conversation_details");
		popup.popupInterface = this;
	}

	public void OnAttackPressed()
	{
		SoundManager.instance.PlayFightSound();

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("player_def_id", otherPlayerID.ToString());
		parameters.Add("player_id", UserManager.instance.GetUserID ().ToString());

		ServerManager.instance.DoRequest(gameObject, "MUsers", "attack_player_new", parameters);
	}

	public void MUsers_attack_player_new(JSONObject serverData)
	{
		string status = GetStringForKey(serverData, "fight_status");

		// The results popup appears only when the reply carries a fight status; the profile is
		// refreshed either way so the labels reflect the fight.
		if (!IsNullOrEmpty (status)) {
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeFightResults, serverData.ToString());
		}

		UpdatePlayerInfo();
	}

	public void OnSendMoneyPressed()
	{
		// The prompt text comes from the cached profile; the typed amount is parsed and sent from
		// ConfirmButtonClicked under the "send_money" identifier, and diamonds work the same way
		// under "send_diamonds".
		TextFieldPopup popup = (TextFieldPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTextField, GetStringForKey(otherPlayerInfoObj, "send_money_text"), "send_money", "Send", "Cancel", "Send Cash");
		popup.popupInterface = this;
	}

	public void OnSendDiamondsPressed()
	{
		TextFieldPopup popup = (TextFieldPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTextField, GetStringForKey(otherPlayerInfoObj, "send_diamonds_text"), "send_diamonds", "Send", "Cancel", "Send Diamonds");
		popup.popupInterface = this;
	}

	void DoSendMoney(int money)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("receiver_users_id", otherPlayerID.ToString());
		parameters.Add("amount", money.ToString());

		ServerManager.instance.DoRequest(gameObject, "MUsers", "send_money_to_user", parameters);
	}

	void DoSendDiamonds(int diamonds)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("receiver_users_id", otherPlayerID.ToString());
		parameters.Add("amount",            diamonds.ToString());

		ServerManager.instance.DoRequest(gameObject, "MUsers", "send_cp_to_user", parameters);
	}

	public void OnAddFoePressed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("users_id2", otherPlayerID.ToString());

		ServerManager.instance.DoRequest(gameObject, "MUsers", "add_foe", parameters);
	}

	/// <summary>
	/// Friend, foe, vote, mentor and block replies all just re-request the profile, which is how
	/// the buttons change label and state after an action.
	/// </summary>
	public void MUsers_add_foe(JSONObject serverData)
	{
		UpdatePlayerInfo();		
	}

	public void OnHoodsBlocksPressed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("another_users_id", otherPlayerID.ToString());

		ServerManager.instance.DoRequest(gameObject, "MUsers", "confirm_want_to_see_hoods_and_blocks", parameters);
	}

	public void MUsers_confirm_want_to_see_hoods_and_blocks(JSONObject serverData)
	{
		// When the viewer may already see them, the panel opens directly. Otherwise a Pay confirm
		// popup is shown, and its OK sends spent_money_to_see_hoods_and_blocks from
		// ConfirmButtonClicked.
		if (GetIntegerForKey (serverData, "can_see_hoods_and_blocks") == 1) {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerHoodsBlocks, otherPlayerID.ToString());
		} else {
			ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(serverData, "ask_to_see_hoods_and_blocks_message"), "show_hoods_blocks", "Pay", "Cancel", "Result");
			popup.popupInterface = this;
		}
	}

	public void MUsers_spent_money_to_see_hoods_and_blocks(JSONObject serverData)
	{
		// The panel opens only when the paid request reports show_hood_blocks as 1; any other
		// reply leaves the profile as it is.
		if (GetIntegerForKey (serverData, "show_hood_blocks") == 1) {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerHoodsBlocks, otherPlayerID.ToString());
		}
	}

	public void MUtils_load_full_avatar(JSONObject serverData)
	{
		if (GetIntegerForKey (serverData, "avatar") == 1) {
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeFullAvatar, serverData);
		}
	}

	public void OnAddFriendPressed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("users_id2", otherPlayerID.ToString());

		ServerManager.instance.DoRequest(gameObject, "MUsers", "add_friend", parameters);
	}

	public void MUsers_add_friend(JSONObject serverData)
	{
		UpdatePlayerInfo();
	}

	public void OnTradeCommodityPressed()
	{
		JSONObject data = new JSONObject();
		data.AddField("other_player_id", otherPlayerID.ToString());
		data.AddField("nickname", GetStringForKey (otherPlayerInfoObj, "nickname"));
		// The trade popups get the id and nickname, but unlike chat no callback is attached to
		// them.
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeTradeCommodities, data);
	}

	public void OnTradeItemPressed()
	{
		JSONObject data = new JSONObject();
		data.AddField("other_player_id", otherPlayerID.ToString());
		data.AddField("nickname", GetStringForKey (otherPlayerInfoObj, "nickname"));
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeTradeItems, data);
	}

	public void OnVotePressed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("another_users_id", otherPlayerID.ToString());

		ServerManager.instance.DoRequest(gameObject, "MTopdog", "confirm_vote", parameters);
	}

	public void MTopdog_confirm_vote(JSONObject serverData)
	{
		// Voting is a two-step exchange: this reply must report can_vote as 1 before the confirm
		// popup appears, and only its OK calls DoVote.
		if (GetIntegerForKey (serverData, "can_vote") == 1) {
			ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(serverData, "confirm_text"), "vote", "OK", "Cancel", "Result");
			popup.popupInterface = this;
		}
	}

	public void DoVote()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("another_users_id", otherPlayerID.ToString());

		ServerManager.instance.DoRequest(gameObject, "MTopdog", "do_vote", parameters);
	}

	public void MTopdog_do_vote(JSONObject serverData)
	{
		UpdatePlayerInfo();
	}

	public void OnViewBlingPressed()
	{
		JSONObject data = new JSONObject (JSONObject.Type.OBJECT);
		data.AddField ("other_users_id", otherPlayerID.ToString ());
		data.AddField ("name", GetStringForKey (otherPlayerInfoObj, "nickname"));

		// The bling panel receives the id and name as one JSON string.
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerBlings, data.ToString());
	}

	public void OnAddMentorPressed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("mentor_id", otherPlayerID.ToString());

		// The cached is_my_mentor flag, which also sets the button label to Fire Mentor or Add
		// Mentor, chooses between removing and adding; the refresh after either reply updates
		// both.
		if (GetIntegerForKey (otherPlayerInfoObj, "is_my_mentor") == 1) {
			ServerManager.instance.DoRequest(gameObject, "MUserMentor", "delete_mentor", parameters);
		} else {
			ServerManager.instance.DoRequest(gameObject, "MUserMentor", "add_mentor", parameters);
		}
	}

	public void MUserMentor_add_mentor(JSONObject serverData)
	{
		UpdatePlayerInfo();
	}

	public void MUserMentor_delete_mentor(JSONObject serverData)
	{
		UpdatePlayerInfo();
	}

	public void OnBlockPressed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("another_users_id", otherPlayerID.ToString());

		// Likewise can_unblock from the last refresh picks unblock; any value other than 1 sends
		// block.
		if (GetIntegerForKey (otherPlayerInfoObj, "can_unblock") == 1) {
			ServerManager.instance.DoRequest(gameObject, "MPMBlock", "unblock", parameters);
		} else {
			ServerManager.instance.DoRequest(gameObject, "MPMBlock", "block", parameters);
		}
	}

	public void MPMBlock_block(JSONObject serverData)
	{
		UpdatePlayerInfo();
	}

	public void MPMBlock_unblock(JSONObject serverData)
	{
		UpdatePlayerInfo();
	}

	public void OnCrewInvitePressed()
	{		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("inv_users_id", otherPlayerID.ToString());
		parameters.Add("invite", "1");

		ServerManager.instance.DoRequest(gameObject, "MCrew_Unity", "invites_request_crew_cw", parameters);
	}

	public void OnFormCrewPressed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("request_users_id", otherPlayerID.ToString());

		ServerManager.instance.DoRequest(gameObject, "MCrew_Unity", "form_crew", parameters);
	}

	public void GoToCrewProfileButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, GetStringForKey (otherPlayerInfoObj, "crew_id"));
	}

	public void GoToCartelProfileButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCartelProfile, GetStringForKey (otherPlayerInfoObj, "cartel_id"));
	}

	public void ShowAccoladesHelp()
	{
		JSONObject data = new JSONObject();
		data.AddField("type", "help");
		data.AddField("page", "accolades");
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, data);
	}
	#endregion

	void UpdateLabels(JSONObject serverData)
	{
		// DateTime.Parse throws FormatException on text it cannot read as a date, which would stop
		// the remaining label updates and the button and special-attribute updates that follow
		// UpdateLabels in the reply handler.
		DateTime accountCreatedDateTime = DateTime.Parse(GetStringForKey(serverData, "account_created"));
		DateTime accountCreatedDateTimeUTC = accountCreatedDateTime.ToUniversalTime ();
		DateTime accountCreatedLocalDateTime = accountCreatedDateTimeUTC.ToLocalTime();

		accountCreatedValueLabel.text = accountCreatedLocalDateTime.ToShortDateString();

		SetupHeat(serverData);	

		// "n0" groups thousands with no decimals in the current culture; for example, 1234 won of
		// 2000 shows as "1,234/2,000" under an English locale.
		fightsValueLabel.text = GetIntegerForKey (serverData, "Total Won Fights").ToString("n0") + "/" 
			+ GetIntegerForKey (serverData, "Total Fights").ToString("n0");
		jailFightsValueLabel.text = GetIntegerForKey(serverData, "won_fight_jail").ToString("n0") + "/"
			+ GetIntegerForKey (serverData, "total_fights_jail").ToString("n0");

		onlineOfflineStatusLabel.text = "Offline";

		// Only the exact string "yes" shows Online; any other value leaves Offline.
		if (GetStringForKey (serverData, "online").Equals("yes"))
			onlineOfflineStatusLabel.text = "Online";

		if (GetStringForKey (serverData, "motto").Length > 0) 
		{
			mottoTextLabel.text = GetStringForKey(serverData, "motto");
			mottoTextLabel.gameObject.SetActive (true);
			noMottoWidget.gameObject.SetActive(false);
		}
		else
		{
			mottoTextLabel.gameObject.SetActive (false);
			noMottoWidget.gameObject.SetActive(true);
		}
	}
		
	void UpdateButtons(JSONObject serverData) 
	{
		// Ids are parsed as numbers, so a "0" id hides the link button and any positive id shows
		// it.
		double crewID = StringToDouble (GetStringForKey (serverData, "crew_id"));
		double cartelID = StringToDouble (GetStringForKey (serverData,"cartel_id"));
		if (crewID > 0) 
		{
			goToCrewDetailsButtonGO.SetActive(true);
		} 
		else 
		{
			goToCrewDetailsButtonGO.SetActive(false);
		}
		if (cartelID > 0) 
		{
			goToCartelDetailsButtonGO.SetActive(true);
		} 
		else 
		{
			goToCartelDetailsButtonGO.SetActive(false);
		}
		if (GetIntegerForKey (otherPlayerInfoObj, "show_diamonds_button") == 1) 
		{
			sendDiamondsButton.gameObject.SetActive (true);
		} 
		else 
		{
			sendDiamondsButton.gameObject.SetActive (false);
		}

		// Viewing one's own profile disables all fourteen action buttons; the comparison is on
		// strings, so the profile id must be formatted exactly like the viewer's id.
		if (UserManager.instance.GetUserID().ToString().Equals(GetStringForKey (otherPlayerInfoObj, "id"))) 
		{
			DisableButton(chatButton);
			DisableButton(attackButton);
			DisableButton(sendMoneyButton);
			DisableButton(addFoeButton);
			DisableButton(tradeItemButton);
			DisableButton(tradeCommodityButton);
			DisableButton(hoodsBlocksButton);
			DisableButton(addFriendButton);
			DisableButton(crewInvitationButton);
			DisableButton(formCrewButton);
			DisableButton(voteButton);
			DisableButton(viewBlingButton);
			DisableButton(addMentorButton);
			DisableButton(blocksButton);
		} 
		else 
		{
			// Otherwise every action starts enabled and the checks below disable those that do not
			// apply, so enabled states from a previous refresh do not carry over.
			EnableButton(chatButton);
			EnableButton(attackButton);
			EnableButton(sendMoneyButton);
			EnableButton(addFoeButton);
			EnableButton(tradeItemButton);
			EnableButton(tradeCommodityButton);
			EnableButton(hoodsBlocksButton);
			EnableButton(addFriendButton);
			EnableButton(crewInvitationButton);
			EnableButton(formCrewButton);
			EnableButton(voteButton);
			EnableButton(viewBlingButton);
			EnableButton(addMentorButton);
			EnableButton(blocksButton);
			
			if (GetIntegerForKey (otherPlayerInfoObj, "isFriend") == 1)
				DisableButton(addFriendButton);

			if (GetIntegerForKey (otherPlayerInfoObj, "isFoe") == 1)
				DisableButton(addFoeButton);

			if (GetIntegerForKey (otherPlayerInfoObj, "can_vote") == 0)
				DisableButton (voteButton);

			// Form Crew
			if (!UserManager.instance.crewID.Equals("0") || GetIntegerForKey (otherPlayerInfoObj, "crew_id") > 0 || GetIntegerForKey (otherPlayerInfoObj, "isFoe") == 1)
			{
				DisableButton (formCrewButton);
			}

			// Crew Invites
			if (UserManager.instance.crewID.Equals("0") || GetIntegerForKey (otherPlayerInfoObj, "crew_id") != 0)
			{
				if (!UserManager.instance.canInvite || UserManager.instance.playerLevel >= 2 )
				{
					DisableButton (crewInvitationButton);
				}
			}

			// Block button
			if (GetIntegerForKey (serverData, "show_block") == 1)
			{
				if (GetIntegerForKey (serverData, "can_block") == 1) {
					blocksButton.gameObject.GetComponentInChildren<UILabel>().text = "Block";
				}
				else if (GetIntegerForKey (serverData, "can_unblock") == 1) {
					blocksButton.gameObject.GetComponentInChildren<UILabel>().text = "Unblock";
				}
			} 
			else
			{
				DisableButton(blocksButton);
			}

			// Mentor button
			if (GetIntegerForKey (serverData, "is_my_mentor") == 1)
			{
				addMentorButton.gameObject.GetComponentInChildren<UILabel>().text = "Fire Mentor";
			}
			else
			{
				addMentorButton.gameObject.GetComponentInChildren<UILabel>().text = "Add Mentor";

				// A viewer who already has a mentor cannot add another, though Fire Mentor stays
				// available on that mentor's own profile.
				if (UserManager.instance.mentorID > 0)
				{
					DisableButton (addMentorButton);
				}
			}
		}		
	}

	void SetupHeat(JSONObject serverData)
	{
		ArrayList heatableValues = new ArrayList ();
		heatableValues.AddRange (new string[] { "Safe", "Low", "Medium", "High", "Very High", "Busted"});

		int heat = GetIntegerForKey (serverData, "Heat");

		if (heat > 0) {
			// Integer division picks the band: heat 7 gives 0 "Safe", 25 gives 2 "Medium", 55
			// gives 5 "Busted". Heat of 60 or more indexes past the six entries and the ArrayList
			// indexer throws ArgumentOutOfRangeException.
			int heatValue = heat / 10;
			heatStatusLabel.text = (string)heatableValues [heatValue];

			// The busted flag overrides the band; heat of 0 or below shows Safe without checking
			// it.
			if (GetIntegerForKey (serverData, "busted") == 1)
				heatStatusLabel.text = "Busted";
		} 
		else 
		{
			heatStatusLabel.text = "Safe";
		}
	}

	public void UpdateSpecialAttributes(JSONObject serverData)
	{
		// A non-empty list goes to the table with this panel's gameObject as owner; an empty one
		// hides the table and shows the placeholder label instead.
		List<JSONObject> special_attributes = serverData.GetField ("special_attributes").list;
		
		if (special_attributes.Count > 0)
		{	
			noSpecialAttributesLabel.gameObject.SetActive (false);
			specialAttributesTable.gameObject.SetActive (true);
			specialAttributesTable.GetComponent<GeneralTableView>().TableView_UpdatTableWithOwnerRef(special_attributes, gameObject);
		}
		else
		{
			noSpecialAttributesLabel.gameObject.SetActive (true);
			specialAttributesTable.gameObject.SetActive (false);
		}
	}
	#region Common implementations
	#region IPopup implementation

	/// <summary>
	/// Only OK acts; Cancel and unknown identifiers return without sending a request.
	/// </summary>
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (okClicked)
		{
			if (sender.identifier == "vote")
			{
				DoVote();
			}
			else if (sender.identifier == "show_hoods_blocks")
			{
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("another_users_id", otherPlayerID.ToString());

				ServerManager.instance.DoRequest(gameObject, "MUsers", "spent_money_to_see_hoods_and_blocks", parameters);
			}
			else if (sender.identifier == "send_money")
			{
				TextFieldPopup popup = (TextFieldPopup)sender;
				string valueStr = popup.valueStr;
				int money = 0;

				// int.TryParse accepts whole numbers within int range; text such as "12.5", "1e3"
				// or an empty field shows the invalid-value popup.
				if (int.TryParse(valueStr, out money))
				{
					DoSendMoney(money);
				}
				else
				{
					PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "Invalid cash value.", "default", "OK", "Cancel", "Result");
				}
			}
			else if (sender.identifier == "send_diamonds")
			{
				TextFieldPopup popup = (TextFieldPopup)sender;
				string valueStr = popup.valueStr;
				int diamonds = 0;
				
				// Diamond amounts go through the same check and show the same "Invalid cash
				// value." message on failure.
				if (int.TryParse(valueStr, out diamonds))
				{
					DoSendDiamonds(diamonds);
				}
				else
				{
					PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "Invalid cash value.", "default", "OK", "Cancel", "Result");
				}
			}
			else if (sender.identifier == "conversation_details")
			{

			}
		}
		return;
	}
	#endregion
	#endregion
}
