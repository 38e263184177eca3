using System.Linq;
using Xunit;

public class CasinoTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void LotteryBuysATicket()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoLottery");
			Assert.Contains("grandPrizeLbl: Grand Prize:500 Diamonds", screen);
			Assert.Contains("ticketsNoLbl: Tickets Bought: 0", screen);
			screen = game.Do("call CasinoLotteryPanel.BuyTicketPressed 7");
			Assert.Contains("Are you sure you want to buy a ticket?", screen);
			screen = game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("7", game.Sent("MLotteryPrizes/buy_ticket").Parameters["lottery_id"]);
			Assert.Contains("ticketsNoLbl: Tickets Bought: 1", screen);
		}
	}

	[Fact]
	public void BetPopupOffersCashAndDiamondStakes()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoPoker", "call CasinoPokerPanel.PlaceBetPressed", "call CasinoPlaceBetPopup.SliderMoved 0.5");
			Assert.NotNull(game.Sent("MCasino/list_bet_values"));
			Assert.Contains("titleLbl: $10,000", screen);
			Assert.Contains("titleLbl: 1 Diamonds", game.Do("call CasinoPlaceBetPopup.SelectRCPressed"));
		}
	}

	[Fact]
	public void PokerKeepsHeldCardsAndShowsTheWin()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoPoker");
			Assert.Contains("pay1: Royal Flush x250", screen);
			screen = game.Do("call CasinoPokerPanel.PlaceBetPressed", "call CasinoPlaceBetPopup.OKClicked");
			Assert.Equal("1000", game.Sent("MCasino/confirm_bet_poker").Parameters["amount"]);
			Assert.Contains("betLabel: Your Bet: $1,000", screen);
			CasinoPokerPanel poker = game.Active<CasinoPokerPanel>();
			Assert.Equal("card_2_11", poker.cards[1].cardSprite.spriteName);
			screen = game.Do("call Card#1.OnClick", "call Card#2.OnClick", "call CasinoPokerPanel.DealBtnPressed", "wait 1.5");
			Assert.Equal("[3,4,5]", game.Sent("MCasino/execute_game_poker").Parameters["change_cards"]);
			Assert.Equal("pk-1000", game.Sent("MCasino/execute_game_poker").Parameters["token"]);
			Assert.Equal("card_4_13", poker.cards[4].cardSprite.spriteName);
			Assert.Contains("winLoseLabel: Two Pair! You won $10,000", screen);
			Assert.Equal("casino_win@2x", poker.winLoseSprite.spriteName);
		}
	}

	[Fact]
	public void PokerShowsTheLoss()
	{
		using (var game = new TestGame(("MCasino.execute_game_poker", "{\"win\": \"0\", \"cards\": {}}"))) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoPoker", "call CasinoPokerPanel.PlaceBetPressed", "call CasinoPlaceBetPopup.OKClicked", "call CasinoPokerPanel.DealBtnPressed", "wait 1.5");
			Assert.Equal("casino_lose@2x", game.Active<CasinoPokerPanel>().winLoseSprite.spriteName);
		}
	}

	[Fact]
	public void SlotsStopOnTheServersSymbolsAndGoAgain()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoSlots", "call CasinoPlaceBetPopup.SelectRCPressed", "call CasinoPlaceBetPopup.OKClicked");
			Assert.Equal("2", game.Sent("MCasino/confirm_bet_slots").Parameters["type"]);
			Assert.Contains("yourBetLabel: Your Bet: 1 Diamonds", screen);
			screen = game.Do("call CasinoSlotsPanel.SpinBtnPressed", "wait 1");
			Assert.Equal("sl-1", game.Sent("MCasino/execute_game_slots").Parameters["token"]);
			Assert.Contains("winLoseLabel: Three of a kind! You won $10,000", screen);
			CasinoSlotsPanel slots = game.Active<CasinoSlotsPanel>();
			Assert.Equal("slot_thing_08@2x", slots.pickerRow4.GetComponentsInChildren<UISprite>()[1].spriteName);
			game.Do("call CasinoSlotsPanel.GoAgainBtnPressed");
			Assert.Equal(2, game.host.server.Requests.Count(r => r.Event == "confirm_bet_slots"));
		}
	}
}
