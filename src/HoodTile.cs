/*
 * Shows one neighbourhood tile on the map and turns its single action button into a buy, abandon
 * or attack request, chosen by who owns the hood. UpdateHood must run first: it stores the JSON
 * record whose "id" every later request sends, and fills the labels. Each request goes through
 * ServerManager with this gameObject as target, and the handlers below are named module_action to
 * match the call. They refresh the map through the parent MapPanel and, when the reply carries
 * them, the user's war stats. A won attack can open a confirm popup whose Yes comes back through
 * ConfirmButtonClicked to a second buy request.
 */
using UnityEngine;
using System.Collections.Generic;

public class HoodTile : GeneralScript, IPopup {
	
	// UI
	public UILabel hoodTitleLbl, incomeLbl, ownerLbl, locationLbl;
	public UILabel blocksLbl1, blocksLbl2, blocksLbl3;
	public UIButton attackBuyButton;
		
	// Containts details for current  hood
	JSONObject hoodDetails;
	public MapPanel mapPanel;
	
	// Use this for initialization
	void Start () {
		// Looked up once in the parent hierarchy; every server response handler calls it, so the
		// tile must sit under a MapPanel.
		mapPanel = GetComponentInParent <MapPanel>();
	}
	
	public string GetHoodID() {
		return GetStringForKey(hoodDetails, "id");
	}
	
	// Updates UI with hood details
	public void UpdateHood (JSONObject hoodDetailsTmp, int locX = 0, int locY = 0) {
		hoodDetails = hoodDetailsTmp;
		hoodTitleLbl.text = GetStringForKey(hoodDetails, "name");
		// Passed coordinates win only when both are positive; for example locX 3 with locY 0 falls
		// back to the record's loc_x and loc_y.
		if (locX > 0 && locY > 0) {
			locationLbl.text = locX.ToString() + "/" + locY.ToString();
		} else {
			locationLbl.text = GetStringForKey(hoodDetails, "loc_x") + "/" + GetStringForKey(hoodDetails, "loc_y");
		}
		
		// "C0" formats the bonus as currency with no decimal places, using the current culture's
		// symbol.
		incomeLbl.text = GetIntegerForKey(hoodDetails, "cash_bonus").ToString("C0");
		
		// The labels are not filled in numeric order: label 1 gets taken blocks, label 3 owned
		// blocks and label 2 free blocks.
		blocksLbl1.text = GetStringForKey(hoodDetails, "taken_blocks");
		blocksLbl3.text = GetStringForKey(hoodDetails, "owned_blocks");
		blocksLbl2.text = GetStringForKey(hoodDetails, "free_blocks");
		
		// Same three-way test as AttackBuyButtonPressed: owned 0 means Buy, owner_id equal to the
		// current user means Abandon, anything else means Attack. The button text and the request
		// sent must stay in step, so change both together.
		if (GetIntegerForKey(hoodDetails, "owned") == 0) {
			attackBuyButton.GetComponentInChildren<UILabel>().text = "Buy";
			ownerLbl.text = Translate("FREE: $" + GetIntegerForKey(hoodDetails, "buy_price").ToString("N0"));
		} else {
			if (GetIntegerForKey(hoodDetails, "owner_id") == UserManager.instance.GetUserID()) {
				attackBuyButton.GetComponentInChildren<UILabel>().text = "Abandon";
				ownerLbl.text = Translate("Hood is YOURS");
			} else {
				attackBuyButton.GetComponentInChildren<UILabel>().text = "Attack";
				ownerLbl.text =  Translate("Owner: ") + GetStringForKey(hoodDetails, "nickname");
			}
		}
	}
	
	// SPY HOOD PRESSED
	public void SpyButtonPressed() {
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("hoods_id", GetStringForKey(hoodDetails, "id"));		
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "spy_hood", paramsDict, string.Empty, true);
	}
	
	// SPY HOOD SERVER RESPONSE
	public void MWarsHoodsBlocks_spy_hood (JSONObject serverData) {
		mapPanel.UpdateHoods();
	}

	
	// ATTACK OR BUY HOOD PRESSED
	public void AttackBuyButtonPressed() {
		if (GetIntegerForKey(hoodDetails, "owned") == 0 ) {
			Dictionary<string, string> paramsDict = new Dictionary<string, string>();
			paramsDict.Add("hoods_id", GetStringForKey(hoodDetails, "id"));		
			ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "buy_hood", paramsDict, string.Empty, true);
		} else {
			if (GetIntegerForKey(hoodDetails, "owner_id") == UserManager.instance.GetUserID()) {
				Dictionary<string, string> paramsDict = new Dictionary<string, string>();
				paramsDict.Add("hoods_id", GetStringForKey(hoodDetails, "id"));		
				ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "abandon_hood", paramsDict, string.Empty, true);
			} else {
				Dictionary<string, string> paramsDict = new Dictionary<string, string>();
				paramsDict.Add("hoods_id", GetStringForKey(hoodDetails, "id"));		
				ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "attack_hood_unity", paramsDict, string.Empty, true);
			}
		}
	}
	
	// ATTACK HOOD SERVER RESPONSE
	public void MWarsHoodsBlocks_attack_hood_unity (JSONObject serverData) {
		mapPanel.UpdateHoods();
		
		
		// Update user wars stats
		if (serverData.HasField("user_wars_stats")) {
			mapPanel.UpdateUserStats(serverData.GetField("user_wars_stats"));
		}

		// Ask if we should buy the hood after winning
		if (GetIntegerForKey(serverData, "choose_buy") == 1) {
			ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(serverData, "details"), "buy_hood", Translate("Buy Hood"), Translate("No Thanks"), "Result");
			// Routes the popup's answer back to this tile's ConfirmButtonClicked.
			popup.popupInterface = this;
		}
	
	}
	
	
	// BUY HOOD SERVER RESPONSE
	public void MWarsHoodsBlocks_buy_hood (JSONObject serverData) {
		mapPanel.UpdateHoods();
		
		// Update user wars stats
		if (serverData.HasField("user_wars_stats")) {
			mapPanel.UpdateUserStats(serverData.GetField("user_wars_stats"));
		}

	}
	
	// ABANDON HOOD SERVER RESPONSE
	public void MWarsHoodsBlocks_abandon_hood (JSONObject serverData) {
		mapPanel.UpdateHoods();
		// Update user wars stats
		if (serverData.HasField("user_wars_stats")) {
			mapPanel.UpdateUserStats(serverData.GetField("user_wars_stats"));
		}

	}
	
	// BUY HOOD AFTER WINNING FROM ATTACK
	public void DoBuyHood() {
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("hoods_id", GetStringForKey(hoodDetails, "id"));		
		// Unlike the plain Buy path, this request adds special=1. Its reply still lands in
		// MWarsHoodsBlocks_buy_hood.
		paramsDict.Add("special", "1");
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "buy_hood", paramsDict, string.Empty, true);
	}
	
	// TOGGLE MENU BETWEEN HOODS AND BLOCKS
	public void HoodClicked() {
		mapPanel.HoodSelected(GetStringForKey(hoodDetails, "id"), GetStringForKey(hoodDetails, "name"));
	}
	
	// DISPLAY HOOD DETAILS AND KEYS TO UNLOCK HEISTS UNDER IT
	public void ShowHoodDetails() {
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("hoods_id", GetStringForKey(hoodDetails, "id"));		
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "get_hood_details_unity", paramsDict, string.Empty, true);
	}
	
	// HOOD DETAILS SERVER RESPONSE
	public void MWarsHoodsBlocks_get_hood_details_unity(JSONObject serverData) {
	
		// The raw server reply is handed straight to the details popup without being read here.
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeHoodBlockDetails, serverData, "default");
	
	}
	
	// PopupInterface Methods
	// ----------------------------------------------------------------------------------------------
	// Confirm Buy Hood after winning, Yes pressed
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, System.Collections.Generic.Dictionary<string, string> paramsDict) {
		if (okClicked) {
			// Only the buy_hood identifier acts; a cancel or any other identifier leaves
			// everything unchanged.
			if (sender.identifier == "buy_hood") {
				DoBuyHood();
			}
		}
	}
	// ----------------------------------------------------------------------------------------------
}
