/*
 * Runs a four-reel slot machine panel against a server in two round trips. Confirming a bet in the
 * place-bet popup sends type and amount; the reply supplies a game token and payout labels and
 * rebuilds the reels. Spin sends that token back, and the reply fixes each reel's visible symbol
 * before the reels animate. The reels start in staggered order, and the fourth one to stop shows
 * the win or lose alert from the stored spin reply. Go Again repeats the last type and amount
 * without reopening the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CasinoSlotsPanel : GeneralPanel, IPopup
{
	public UILabel yourBetLabel;
	public UILabel youWinx2Label;
	public UILabel youWinx3Label;
	public UILabel youWinx4Label;

	
	public UIScrollView pickerRow1;
	public UIScrollView pickerRow2;
	public UIScrollView pickerRow3;
	public UIScrollView pickerRow4;
	public GameObject slotsSprite;
	public UIButton placeBetBtn;
	public UIButton spinBtn;
	public UIButton goAgainBtn;
	public GameObject winLoseAlert;
	public UILabel winLoseLabel;
	public UISprite winLoseSprite;

	/// <summary>
	/// Found in Awake as the UIGrid under each scroll view; SetUpGrid fills and clears these grids.
	/// </summary>
	private UIGrid pickerGrid1;
	private UIGrid pickerGrid2;
	private UIGrid pickerGrid3;
	private UIGrid pickerGrid4;
	private int lastBetType;
	private int lastBetValue;
	/// <summary>
	/// Set by the confirm reply and sent unchanged by ExecuteBet, so Spin only works after a
	/// confirmed bet.
	/// </summary>
	private ObscuredString lastToken;
	private JSONObject lastServerData;
	/// <summary>
	/// One sprite per reel, indexed 0 to 3. It holds the reel's second generated sprite, whose name
	/// the spin reply overwrites.
	/// </summary>
	private UISprite[] activeSprites;
	private float spriteHeightAjust;
	/// <summary>
	/// Makes the popup open only on the first UpdateServerInfo call for this panel instance.
	/// </summary>
	private bool firstTime = true;

	public CasinoSlotsPanel ()
	{
	}

	public override string GetPanelTitle ()
	{
		return "Slots";
	}

	public override PanelType GetPanelType ()
	{
		return PanelType.PanelTypeCasinoSlots;
	}

	public override void UpdateServerInfo(bool isBackBtn = false)
	{

		if (this.firstTime) 
		{
			this.PlaceBetPressed();
			firstTime = false;
		}

	}

	private void Awake()
	{
		this.pickerGrid1 = this.pickerRow1.gameObject.GetComponentInChildren<UIGrid>();
		this.pickerGrid2 = this.pickerRow2.gameObject.GetComponentInChildren<UIGrid>();
		this.pickerGrid3 = this.pickerRow3.gameObject.GetComponentInChildren<UIGrid>();
		this.pickerGrid4 = this.pickerRow4.gameObject.GetComponentInChildren<UIGrid>();
		this.activeSprites = new UISprite[4];
		// The post-scroll offset is 1.2 sprite heights; a 100-unit sprite gives 120.
		this.spriteHeightAjust = 1.2f * this.slotsSprite.GetComponent<UISprite>().height;

	}

	private void SetUpPickers()
	{
		this.SetUpGrid(this.pickerGrid1, 0);
		this.SetUpGrid(this.pickerGrid2, 1);
		this.SetUpGrid(this.pickerGrid3, 2);
		this.SetUpGrid(this.pickerGrid4, 3);
	}


	/// <summary>
	/// Clears the grid, then fills it with 21 random symbols. Names come from Random.Range(1, 10),
	/// which gives 1 to 9, so D2 formatting yields "slot_thing_01@2x" through "slot_thing_09@2x".
	/// </summary>
	private void SetUpGrid(UIGrid pickerGrid, int pickerNo)
	{
		//remove all children first
		pickerGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		
		foreach (Transform child in pickerGrid.GetChildList())
		{
			pickerGrid.RemoveChild(child);
			// DestroyImmediate removes the old children before Reposition runs, so the layout
			// counts only the new sprites.
			DestroyImmediate(child.gameObject);
		}
		
		pickerGrid.Reposition();
		pickerGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		
		for (int i = 0; i < 21; i++)
		{
			
			GameObject newSprite = Instantiate(this.slotsSprite, Vector3.zero, Quaternion.identity) as GameObject;
			newSprite.GetComponent<UISprite>().spriteName = "slot_thing_" + UnityEngine.Random.Range(1, 10).ToString("D2") + "@2x";
			pickerGrid.AddChild(newSprite.transform);
			newSprite.transform.localScale = Vector3.one;

			// Index 1 is kept as this reel's result sprite, so SetUpGrid must run before a spin
			// reply arrives.
			if (i == 1)
			{
				this.activeSprites[pickerNo] = newSprite.GetComponent<UISprite>();
	
			}
			
		}
		
		pickerGrid.Reposition();
		
		pickerGrid.transform.localPosition = new Vector3(this.pickerGrid1.transform.localPosition.x, 1958f, this.pickerRow1.transform.localPosition.z);
		pickerGrid.transform.parent.GetComponent<UIScrollView>().Scroll(-7f, 1f);
	}


	private void DoScrollPicker1()
	{
		this.pickerRow1.Scroll(3.5f, 1f);
		// The method name is passed as a string to Invoke, so renaming Picker1FinishedScroll would
		// break this call without any compile error.
		this.Invoke("Picker1FinishedScroll", 0.5f);
	}

	public void Picker1FinishedScroll()
	{
		this.pickerRow1.ResetPosition();
		// Snaps the reel back to its start and then shifts it by spriteHeightAjust, leaving it in
		// the same resting place after every spin.
		this.pickerRow1.MoveRelative(new Vector3(0f, this.spriteHeightAjust));
	}


	private void DoScrollPicker2()
	{

		this.pickerRow2.Scroll(3.5f, 1f);
		this.Invoke("Picker2FinishedScroll", 0.5f);
	}

	public void Picker2FinishedScroll()
	{
		this.pickerRow2.ResetPosition();
		this.pickerRow2.MoveRelative(new Vector3(0f, this.spriteHeightAjust));
	}

	private void DoScrollPicker3()
	{
		this.pickerRow3.Scroll(3.5f, 1f);
		this.Invoke("Picker3FinishedScroll", 0.5f);
	}
	
	public void Picker3FinishedScroll()
	{
		this.pickerRow3.ResetPosition();
		this.pickerRow3.MoveRelative(new Vector3(0f, this.spriteHeightAjust));
	}

	private void DoScrollPicker4()
	{
		this.pickerRow4.Scroll(3.5f, 1f);
		this.Invoke("Picker4FinishedScroll", 0.5f);
	}
	
	public void Picker4FinishedScroll()
	{
		this.pickerRow4.ResetPosition();
		this.pickerRow4.MoveRelative(new Vector3(0f, this.spriteHeightAjust));
		// Only the fourth reel ends the round. It starts 0.3 s in and settles 0.5 s later, so it
		// is the last of the four to stop.
		this.ShowEndGame();
	}

	private void ConfirmBet(int betType, int betValue)
	{
		Dictionary<string, string> paramsAndFiles = new Dictionary<string, string>();
		paramsAndFiles.Add("type", betType.ToString());
		paramsAndFiles.Add("amount", betValue.ToString());

		ServerManager.instance.DoRequest(this.gameObject, "MCasino", "confirm_bet_slots", paramsAndFiles, string.Empty, true);
	}

	/// <summary>
	/// The name joins the module and action strings passed to DoRequest in ConfirmBet.
	/// </summary>
	public void MCasino_confirm_bet_slots(JSONObject serverData)
	{
		if (this.GetStringForKey(serverData, "start_game") == "yes")
		{
			this.lastToken = (ObscuredString)this.GetStringForKey(serverData, "token");
			
			// Type 1 amounts use the current culture's currency format with no decimals; any other
			// type is labelled as Diamonds.
			if (this.GetIntegerForKey(serverData, "type") == 1)
			{
				this.yourBetLabel.text = "Your Bet: " + this.GetIntegerForKey(serverData, "amount_bet").ToString("C0");
				this.youWinx2Label.text = this.GetIntegerForKey(serverData, "amount_win_2").ToString("C0");
				this.youWinx3Label.text = this.GetIntegerForKey(serverData, "amount_win_3").ToString("C0");
				this.youWinx4Label.text = this.GetIntegerForKey(serverData, "amount_win_4").ToString("C0");	
			}
			else
			{
				this.yourBetLabel.text = "Your Bet: " + this.GetIntegerForKey(serverData, "amount_bet").ToString() + " Diamonds";
				this.youWinx2Label.text = this.GetIntegerForKey(serverData, "amount_win_2").ToString() + " Diamonds";
				this.youWinx3Label.text = this.GetIntegerForKey(serverData, "amount_win_3").ToString() + " Diamonds";
				this.youWinx4Label.text = this.GetIntegerForKey(serverData, "amount_win_4").ToString() + " Diamonds";
			}

			this.placeBetBtn.gameObject.SetActive(false);
			this.spinBtn.gameObject.SetActive(true);
			this.goAgainBtn.gameObject.SetActive(false);
			
		}

		// The reels are rebuilt even when start_game is not "yes", but the buttons only change
		// when it is.
		this.SetUpPickers();
	}

	private void ExecuteBet()
	{
		Dictionary<string, string> paramsAndFiles = new Dictionary<string, string>();
		paramsAndFiles.Add("token", (string) this.lastToken);

		ServerManager.instance.DoRequest(this.gameObject, "MCasino", "execute_game_slots", paramsAndFiles, string.Empty, true);
	}

	public void MCasino_execute_game_slots(JSONObject serverData)
	{
		// Server rows are zero-based, so row_1 = 0 becomes "slot_thing_01@2x". This matches the 1
		// to 9 range used for the filler symbols.
		this.activeSprites[0].spriteName = "slot_thing_" + (this.GetIntegerForKey(serverData, "row_1") + 1).ToString("D2") + "@2x";
		this.activeSprites[1].spriteName = "slot_thing_" + (this.GetIntegerForKey(serverData, "row_2") + 1).ToString("D2") + "@2x";
		this.activeSprites[2].spriteName = "slot_thing_" + (this.GetIntegerForKey(serverData, "row_3") + 1).ToString("D2") + "@2x";
		this.activeSprites[3].spriteName = "slot_thing_" + (this.GetIntegerForKey(serverData, "row_4") + 1).ToString("D2") + "@2x";

		this.SpinThem();

		this.placeBetBtn.gameObject.SetActive(false);
		this.spinBtn.gameObject.SetActive(false);
		this.goAgainBtn.gameObject.SetActive(false);
		
		// Stored after SpinThem has been called, but ShowEndGame reads it only after the Invoke
		// delays, so the value is already set by then.
		this.lastServerData = serverData;
	}


	private void SpinThem()
	{
		this.DoScrollPicker1();
		this.Invoke("DoScrollPicker2", 0.1f);
		this.Invoke("DoScrollPicker3", 0.2f);
		this.Invoke("DoScrollPicker4", 0.3f);
	}

	private void ShowEndGame()
	{
		if (this.GetIntegerForKey(this.lastServerData, "win") > 0)
		{
			this.winLoseSprite.spriteName = "casino_win@2x";
			// Turns the escaped sequences \/, \n and \" in the message into a slash, a newline and
			// a quote.
			this.winLoseLabel.text = this.GetStringForKey(this.lastServerData, "message").Replace("\\/", "/").Replace("\\n", "\n").Replace("\\\"", "\"");
		}
		else
		{
			this.winLoseSprite.spriteName = "casino_lose@2x";
			this.winLoseLabel.text = string.Empty;
		}

		this.winLoseAlert.SetActive(true);

		this.placeBetBtn.gameObject.SetActive(true);
		this.spinBtn.gameObject.SetActive(false);
		this.goAgainBtn.gameObject.SetActive(true);
	}

	public void PlaceBetPressed()
	{
		CasinoPlaceBetPopup popupObj = (CasinoPlaceBetPopup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeCasinoPlaceBet, string.Empty, "bet", "OK", "Cancel", "Result");
		popupObj.popupInterface = this;
		popupObj.UpdatePopup();
	}

	public void SpinBtnPressed()
	{
		this.ExecuteBet();
	}

	public void GoAgainBtnPressed()
	{
		// Resends the type and amount saved by the last accepted popup. A fresh confirm reply then
		// issues a new token.
		this.ConfirmBet(this.lastBetType, this.lastBetValue);
	}

	public void HideWinLoseAlert()
	{
		this.winLoseAlert.SetActive(false);
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		CasinoPlaceBetPopup popup = (CasinoPlaceBetPopup) sender;

		// Only an OK press on the popup with identifier "bet" stores the bet and sends it; Cancel
		// does nothing.
		if ((okClicked == true) && (sender.identifier == "bet"))
		{
			this.lastBetType = popup.GetBetType();
			this.lastBetValue = popup.GetBetValue();
			this.ConfirmBet(this.lastBetType, this.lastBetValue);		
		}

	}



}
