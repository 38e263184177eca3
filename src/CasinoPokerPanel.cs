/*
 * Runs a five-card draw poker round against the server. The paytable is fetched once, then a bet
 * from the place-bet popup is confirmed, and the server deals a hand with a token. The player
 * marks cards to keep, Deal sends the token and the positions to replace, and the final hand is
 * flipped in. The result alert appears a second later. Buttons are switched on and off at each
 * stage, so only the next valid action is offered, and Go Again repeats the last bet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CasinoPokerPanel : GeneralPanel, IPopup {
	
	public Card[] cards;
	public GameObject paytable;
	public UILabel[] paytableLbls;
	public UILabel betLabel;
	public UILabel infoLabel;
	public UIButton placeBetBtn;
	public UIButton dealBtn;
	public UIButton goAgainBtn;
	public GameObject winLoseAlert;
	public UILabel winLoseLabel;
	public UISprite winLoseSprite;
	
	/// <summary>
	/// Kept with lastBetValue so Go Again can resend the same bet; both are 0 until a bet is
	/// confirmed.
	/// </summary>
	private int lastBetType;
	private int lastBetValue;
	/// <summary>
	/// Token from the confirm reply, sent back with the draw so the server can tie it to the dealt
	/// hand.
	/// </summary>
	private ObscuredString lastToken;
	private JSONObject lastServerData;
	/// <summary>
	/// Once the paytable arrives, later UpdateServerInfo calls neither request it again nor reset
	/// the panel.
	/// </summary>
	private bool betValuesLoaded;
	
	void Start () {
		
	}
	
	#region Panel methods
	
	public override string GetPanelTitle() {
		return "Poker";
	}
	
	public override PanelType GetPanelType() {
		return PanelType.PanelTypeCasinoPoker;
	}
	
	private void ResetPanel() {
		betLabel.text = "Your Bet:";
		infoLabel.gameObject.SetActive(false);
		dealBtn.gameObject.SetActive(false);
		goAgainBtn.gameObject.SetActive(false);
		placeBetBtn.gameObject.SetActive(true);
		
		foreach (Card card in cards) {
			card.CloseCard();
		}
		
		paytable.SetActive(false);
		winLoseAlert.SetActive(false);
	}
	
	/// <summary>
	/// Keys "1" to "5" map to cards[0] to cards[4]; a missing key leaves card null because
	/// TryGetValue writes the default on a miss.
	/// </summary>
	private void UpdateCards(Dictionary<string, JSONObject> cardsReceived, bool flip = false) {
		
		JSONObject card = new JSONObject();
		
		for (int i=0; i<5; i++) {
			cardsReceived.TryGetValue((i+1).ToString(), out card);
			cards[i].SetupCard(GetIntegerForKey(card, "type"), GetIntegerForKey(card, "number"));
			// The final hand is flipped in, while the first deal is shown directly.
			if (flip) {
				cards[i].FlipCard();
			} else {
				cards[i].ShowCard();
			}
		}
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false) {
		if (!betValuesLoaded) {
			ServerManager.instance.DoRequest(this.gameObject, "MCasino", "list_poker_paytable");
			ResetPanel();
		}
	}
	
	public void MCasino_list_poker_paytable(JSONObject serverData) {
		
		betValuesLoaded = true;
	
		Dictionary<string, string> wins = GetStringDictionaryForKey(serverData, "wins");
		
		string winValue = string.Empty;
		int betPosition = 1;
		
		// Labels are filled in array order from keys "1", "2" and onward, so the third label gets
		// wins["3"] with its quote characters removed.
		foreach (var winLbl in paytableLbls) {
			wins.TryGetValue(betPosition.ToString(), out winValue);

			winLbl.text = winValue.Replace("\"", string.Empty);
			
			betPosition++;
		}
		
		paytable.SetActive(true);
	}

	private void ConfirmBet(int betType, int betValue) {
	
		foreach (Card card in cards) {
			card.CloseCard();
		}

		Dictionary<string, string> confirmParams = new Dictionary<string, string>();
		confirmParams.Add("type", betType.ToString());
		confirmParams.Add("amount", betValue.ToString());
		
		ServerManager.instance.DoRequest(this.gameObject, "MCasino", "confirm_bet_poker", confirmParams);
	}
	
	public void MCasino_confirm_bet_poker(JSONObject serverData) {
		
		// Any other reply leaves the panel as it was.
		if (GetStringForKey(serverData, "start_game") == "yes") {
		
			lastToken = GetStringForKey(serverData, "token");
		
			infoLabel.text = "Choose the Cards You Want to KEEP";
			infoLabel.gameObject.SetActive(true);
			
			// Type 1 is formatted as currency with no decimals, so 500 shows as "$500" under an
			// en-US culture; other types show as diamonds.
			if (GetIntegerForKey(serverData, "type") == 1) {
				betLabel.text = "Your Bet: " + GetIntegerForKey(serverData, "amount_bet").ToString("C0");
			} else {
				betLabel.text = "Your Bet: " + GetIntegerForKey(serverData, "amount_bet").ToString() + " Diamonds";
			}
			
			UpdateCards(GetDictionaryForKey(serverData, "cards"));
			
			dealBtn.gameObject.SetActive(true);
			placeBetBtn.gameObject.SetActive(false);
			goAgainBtn.gameObject.SetActive(false);
		}
	}
	
	private void ExecuteBet(string cardsToChange) {
		Dictionary<string, string> changeParams = new Dictionary<string, string>();
		changeParams.Add("token", lastToken);
		changeParams.Add("change_cards", cardsToChange);
		ServerManager.instance.DoRequest(this.gameObject, "MCasino", "execute_game_poker", changeParams);
	}
	
	public void MCasino_execute_game_poker(JSONObject serverData) {
		
		// A reply flagged with issues discards the hand and returns to the betting state.
		if (GetIntegerForKey(serverData, "issues") == 1) {
			ResetPanel();
			return;
		}
		
		UpdateCards(GetDictionaryForKey(serverData, "cards"), true);
		infoLabel.text = "Your Last Hand";
		
		// Stored because ShowWinLose is called by name through Invoke and takes no arguments; all
		// buttons stay hidden during the one-second wait.
		lastServerData = serverData;
		
		Invoke ("ShowWinLose", 1);
		
		dealBtn.gameObject.SetActive(false);
		placeBetBtn.gameObject.SetActive(false);
		goAgainBtn.gameObject.SetActive(false);
	}
	
	public void ShowWinLose() {
		if (GetIntegerForKey(lastServerData, "win") == 1) {
			winLoseSprite.spriteName = "casino_win@2x"; 
			// Unescapes the result text: "\/" becomes "/", "\n" a newline and "\"" a quote.
			winLoseLabel.text = GetStringForKey(lastServerData, "result_text")
				.Replace("\\/", "/")
				.Replace("\\n", "\n")
				.Replace("\\\"", "\"");
		} else {
			winLoseSprite.spriteName = "casino_lose@2x";
			winLoseLabel.text = string.Empty;
		}
		
		winLoseAlert.SetActive(true);
		
		dealBtn.gameObject.SetActive(false);
		placeBetBtn.gameObject.SetActive(true);
		goAgainBtn.gameObject.SetActive(true);
	}
	
	public void PlaceBetPressed() {
		CasinoPlaceBetPopup popup = PanelsManager.instance.ShowPopup (PopupType.PopupTypeCasinoPlaceBet, string.Empty, "bet", "OK", "Cancel", "Result") as CasinoPlaceBetPopup;
		popup.popupInterface = this;
		popup.UpdatePopup();
	}
	
	public void DealBtnPressed() {
		
		// Positions are 1-based to match the server's card keys; keeping the first and third cards
		// sends [2,4,5].
		int cardindex = 1;
		JSONObject cardsToChange = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach (Card card in cards) {
			if (!card.IsSelected()) {
				cardsToChange.Add (cardindex);
				card.CloseCard();
			}
			cardindex++;
		}

		ExecuteBet(cardsToChange.ToString());
	}
	
	public void GoAgainBtnPressed() {
		ConfirmBet (lastBetType, lastBetValue);
	}
	
	public void HideWinLoseAlert() {
		winLoseAlert.SetActive(false);
	}
	
	public void ShowPaytable() {
		paytable.SetActive(true);
	}
	
	public void HidePaytable() {
		paytable.SetActive(false);
	}
	
	#endregion
	
	#region IPopup implementation
	
	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict) {
		CasinoPlaceBetPopup casinoPlaceBetPopup = sender as CasinoPlaceBetPopup;
		// "bet" is the identifier given to the popup in PlaceBetPressed, so other popups'
		// confirmations are ignored.
		if (okClicked && sender.identifier == "bet") {
			lastBetType = casinoPlaceBetPopup.GetBetType();
			lastBetValue = casinoPlaceBetPopup.GetBetValue();
			ConfirmBet(lastBetType, lastBetValue);
		}
	}
	
	#endregion

}
