/*
 * Exercises the casino panels in a scripted TestGame session: the lottery, the shared bet popup,
 * poker and slots. Each game first confirms a bet through the server and then plays with a
 * separate execute request. The tests check those requests' parameters, along with the labels and
 * the sprite list printed after [sprites]. System.Linq serves the request count in the slots test.
 */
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
			// The ticket is bought only after the confirm popup. The argument 7 becomes the
			// lottery id, and the ticket count rises from 0 to 1.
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
			// Half the slider gives a $10,000 cash stake. SelectRCPressed switches the popup to
			// diamond stakes, where the same slider position reads 1 diamond.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoPoker", "call CasinoPokerPanel.PlaceBetPressed", "type CasinoPlaceBetPopup.betSlider 0.5");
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
			// Confirming the popup untouched bets $1,000, and the dealt hand shows on the card
			// sprites.
			screen = game.Do("call CasinoPokerPanel.PlaceBetPressed", "call CasinoPlaceBetPopup.OKClicked");
			Assert.Equal("1000", game.Sent("MCasino/confirm_bet_poker").Parameters["amount"]);
			Assert.Contains("betLabel: Your Bet: $1,000", screen);
			Assert.Contains("[sprites] cardSprite: card_1_11 | cardSprite: card_2_11 |", screen);
			// Cards 1 and 2 are held, so only positions 3, 4 and 5 are sent for exchange. The wait
			// lets the deal finish before the result is read, and the held cards keep their
			// sprites in the final hand.
			screen = game.Do("call Card#1.OnClick", "call Card#2.OnClick", "call CasinoPokerPanel.DealBtnPressed", "wait 1.5");
			Assert.Equal("[3,4,5]", game.Sent("MCasino/execute_game_poker").Parameters["change_cards"]);
			Assert.Equal("pk-1000", game.Sent("MCasino/execute_game_poker").Parameters["token"]);
			Assert.Contains("winLoseLabel: Two Pair! You won $10,000", screen);
			Assert.Contains("[sprites] winLoseSprite: casino_win@2x | cardSprite: card_1_11 | cardSprite: card_2_11 | cardSprite: card_3_9 | cardSprite: card_2_9 | cardSprite: card_4_13", screen);
		}
	}

	[Fact]
	public void PokerShowsTheLoss()
	{
		// The tuple replaces the canned answer for execute_game_poker with a zero win and no
		// cards, and that must bring up the lose sprite.
		using (var game = new TestGame(("MCasino.execute_game_poker", "{\"win\": \"0\", \"cards\": {}}"))) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoPoker", "call CasinoPokerPanel.PlaceBetPressed", "call CasinoPlaceBetPopup.OKClicked", "call CasinoPokerPanel.DealBtnPressed", "wait 1.5");
			Assert.Contains("[sprites] winLoseSprite: casino_lose@2x", screen);
		}
	}

	[Fact]
	public void SlotsStopOnTheServersSymbolsAndGoAgain()
	{
		using (var game = new TestGame()) {
			// Picking diamond stakes before confirming sends type 2 with the slots bet.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCasinoSlots", "call CasinoPlaceBetPopup.SelectRCPressed", "call CasinoPlaceBetPopup.OKClicked");
			Assert.Equal("2", game.Sent("MCasino/confirm_bet_slots").Parameters["type"]);
			Assert.Contains("yourBetLabel: Your Bet: 1 Diamonds", screen);
			// After the spin and its wait, the reels stop on the symbols from the answer: three
			// matching and one different. The result shows as a three of a kind win.
			screen = game.Do("call CasinoSlotsPanel.SpinBtnPressed", "wait 1");
			Assert.Equal("sl-1", game.Sent("MCasino/execute_game_slots").Parameters["token"]);
			Assert.Contains("winLoseLabel: Three of a kind! You won $10,000", screen);
			Assert.Contains("[sprites] slotsSprite(Clone): slot_thing_05@2x | slotsSprite(Clone): slot_thing_05@2x | slotsSprite(Clone): slot_thing_05@2x | slotsSprite(Clone): slot_thing_08@2x | winLoseSprite: casino_win@2x", screen);
			// Go again starts a new round by confirming a bet once more, so exactly two
			// confirm_bet_slots requests must have been made.
			game.Do("call CasinoSlotsPanel.GoAgainBtnPressed");
			Assert.Equal(2, game.host.server.Requests.Count(r => r.Event == "confirm_bet_slots"));
		}
	}
}
