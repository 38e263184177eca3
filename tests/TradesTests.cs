/*
 * Covers pending trades and offering items, commodities and bling to other players. Tests open a
 * panel after creating an account and push cells and top-menu buttons by name and index. They
 * check the last matching request with Sent, or walk the server's request list when order matters.
 * Answer replaces a reply file partway through a test, so a later request gets a different reply,
 * which is how the empty-page and no-results cases are reached. Where the pick matters, the
 * receiver id sent must belong to the most recent pick.
 */
using System;
using System.IO;
using Xunit;

public class TradesTests
{
	/// <summary>
	/// Each test starts by creating an account, so the trade panels have a player.
	/// </summary>
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void PendingTradesByTabAndPage()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeTradesPending");
			// The pending panel opens on the sent trades and asks for page 1.
			Assert.Equal("1", game.Sent("MUsers/pending_sent_trades_unity_pagination").Parameters["pages"]);
			Assert.Contains("itemNameLabel: Glock", screen);
			Assert.Contains("totalPriceValueLabel: $300", screen);
			Assert.Contains("itemNameLabel: Weed", screen);
			// Totals show a dollar sign and grouped thousands.
			Assert.Contains("totalPriceValueLabel: $1,500", screen);
			// Timers show hours, minutes and seconds.
			Assert.Contains("timerLabel: 01:00:00", screen);
			// tabs are buttons 1-4, the pager's pages follow
			screen = game.Do("call GeneralTopMenuButton#2.ButtonClicked", "call GeneralTopMenuButton#6.ButtonClicked");
			// Button 2 is the received tab and button 6 is the pager's second page, so the
			// received list is asked for page 2.
			Assert.Equal("2", game.Sent("MUsers/pending_received_trades_unity_pagination").Parameters["pages"]);
			Assert.Contains("itemNameLabel: Bazooka", screen);
			screen = game.Do("call GeneralTopMenuButton#4.ButtonClicked");
			// Tab 4 lists bling trades from a separate class, not from the paged user trades.
			Assert.NotNull(game.Sent("MBling_Unity/pending_received_trades"));
			Assert.Contains("name: Diamond Grill", screen);
			Assert.Contains("money: $40,000", screen);
			// The bling tab hides the pager.
			Assert.False(game.Active<TradesPending>().pagesScrolableMenu.activeSelf);
		}
	}

	[Fact]
	public void AnswerOrCancelATrade()
	{
		using (var game = new TestGame()) {
			// Accepting the first received trade sends trades_finally with that trade's id and
			// accepted 1.
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeTradesPending", "call GeneralTopMenuButton#2.ButtonClicked", "call TableViewCell_TradesPendingReceived#1.AcceptButtonPushed");
			GameServer.Request answer = game.Sent("MUsers/trades_finally");
			Assert.Equal("41", answer.Parameters["users_trades_id"]);
			Assert.Equal("1", answer.Parameters["accepted"]);
			// The list is reloaded after the answer, so the last request is the received-trades
			// page.
			Assert.Equal("pending_received_trades_unity_pagination", game.host.server.Requests[game.host.server.Requests.Count - 1].Event);
			// Tab 3 shows sent bling, and cancel sends that trade's id to the bling class.
			game.Do("call GeneralTopMenuButton#3.ButtonClicked", "call TableViewCell_TPBlingSent.CancelButtonPushed");
			Assert.Equal("51", game.Sent("MBling/cancel_trade").Parameters["trade_id"]);
			game.Do("call GeneralTopMenuButton#4.ButtonClicked", "call TableViewCell_TPBlingReceived.AcceptButtonPushed");
			Assert.Equal("61", game.Sent("MBling/accept_trade").Parameters["trade_id"]);
		}
	}

	[Fact]
	public void WhenTheLastRowOfAPageGoesThePageBeforeShows()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeTradesPending", "call GeneralTopMenuButton#6.ButtonClicked");
			// From here on the sent list replies with one page and no rows, so the page that held
			// the cancelled row comes back empty.
			game.Answer("MUsers.pending_sent_trades_unity_pagination", "{\"total_pages\": \"1\", \"list\": []}");
			// Cancelling a sent trade sends trades_finally with accepted 0.
			game.Do("call TableViewCell_TradesPendingSent#1.CancelButtonPushed");
			Assert.Equal("0", game.Sent("MUsers/trades_finally").Parameters["accepted"]);
			var asked = game.host.server.Requests.FindAll(r => r.Event == "pending_sent_trades_unity_pagination");
			// The reload asks for page 2 again, finds it empty, then steps back to page 1. The
			// last two requests show that order.
			Assert.Equal("2", asked[asked.Count - 2].Parameters["pages"]);
			Assert.Equal("1", asked[asked.Count - 1].Parameters["pages"]);
		}
	}

	[Fact]
	public void OfferAnItemToAPlayer()
	{
		using (var game = new TestGame()) {
			// Trade on an inventory row opens the trade popup and loads the first page of players.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory", "call TableViewCell_InventoryType1#1.TradeButtonPushed");
			Assert.Contains("titleLabel: Trade Glock", screen);
			Assert.Contains("nickname: Vito", screen);
			Assert.Equal("1", game.Sent("MUsers/list_users").Parameters["pages"]);
			// Search sends the typed text as searchString.
			game.Do("type TradeType1Popup.searchTextField Sal", "call TradeType1Popup.SearchButtonPushed");
			Assert.Equal("Sal", game.Sent("MUsers/list_users").Parameters["searchString"]);
			// Ticking friends switches the list to the friends request.
			screen = game.Do("type TradeType1Popup.friendsCheckbox true");
			Assert.NotNull(game.Sent("MUsers/list_friends_unity"));
			Assert.Contains("nickname: BigTony", screen);
			screen = game.Do("call TableViewCell_PlayerListType1.CellHasBeenPushed", "type TradeType1Popup.quantityTextField 2", "type TradeType1Popup.valuePerItemTextField 150");
			// The total is 2 × 150, which gives $300.
			Assert.Contains("totalValueLabel: $300", screen);
			// The trade button turns on only once a player is picked and both numbers are valid.
			Assert.True(game.Active<TradeType1Popup>().tradeButton.isEnabled);
			game.Do("call TradeType1Popup.TradeButtonPushed");
			GameServer.Request trade = game.Sent("MUsers/trade_item");
			Assert.Equal("12", trade.Parameters["receiver_users_id"]);
			Assert.Equal("2", trade.Parameters["amount"]);
			Assert.Equal("150", trade.Parameters["price_requested"]);
			Assert.Equal("11", trade.Parameters["items_id"]);
			// A sent trade closes the popup, so Active finds no popup.
			Assert.Null(game.Active<TradeType1Popup>());
		}
	}

	[Fact]
	public void PlayerPickerTogglesSelection()
	{
		using (var game = new TestGame()) {
			// Quantity 1 and price 0 are filled in, but with no player picked the button stays
			// off.
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory", "call TableViewCell_InventoryType1#1.TradeButtonPushed", "type TradeType1Popup.quantityTextField 1", "type TradeType1Popup.valuePerItemTextField 0");
			Assert.False(game.Active<TradeType1Popup>().tradeButton.isEnabled);
			game.Do("call TableViewCell_PlayerListType1#2.CellHasBeenPushed");
			Assert.True(game.Active<TradePlayersListTableController>().IsAnyUserSelected());
			Assert.True(game.Active<TradeType1Popup>().tradeButton.isEnabled);
			// Pushing the same cell again unselects it and turns the button off.
			game.Do("call TableViewCell_PlayerListType1#2.CellHasBeenPushed");
			Assert.False(game.Active<TradeType1Popup>().tradeButton.isEnabled);
		}
	}

	[Fact]
	public void ASecondOfferNeedsNumbersAndGoesToTheNewPick()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory", "call TableViewCell_InventoryType1#1.TradeButtonPushed", "call TableViewCell_PlayerListType1#1.CellHasBeenPushed",
				"type TradeType1Popup.quantityTextField 2", "type TradeType1Popup.valuePerItemTextField 150", "call TradeType1Popup.TradeButtonPushed");
			// The popup opens a second time, so its numbers must be entered again, and a text
			// price turns the button off.
			game.Do("call TableViewCell_InventoryType1#1.TradeButtonPushed", "call TableViewCell_PlayerListType1#2.CellHasBeenPushed",
				"type TradeType1Popup.quantityTextField 3", "type TradeType1Popup.valuePerItemTextField abc");
			Assert.False(game.Active<TradeType1Popup>().tradeButton.isEnabled);
			game.Do("type TradeType1Popup.valuePerItemTextField 100", "call TradeType1Popup.TradeButtonPushed");
			var sent = game.Sent("MUsers/trade_item").Parameters;
			// The receiver is the player picked in the second popup, not in the first.
			Assert.Equal(("8", "3", "100"), (sent["receiver_users_id"], sent["amount"], sent["price_requested"]));
		}
	}

	[Fact]
	public void AnEmptyLaterPageOfPlayersKeepsTheRowsShown()
	{
		// The first page lists two players with show_next YES. The plain list_users reply has no
		// rows and show_next NO.
		string firstPage = "{\"data\": {\"show_next\": \"YES\", \"list\": [{\"id\": \"7\", \"nickname\": \"Vito\"}, {\"id\": \"8\", \"nickname\": \"Sal\"}]}, \"remember\": {\"players_paged\": \"1\"}}";
		using (var game = new TestGame(("MUsers.list_users.unknown", firstPage), ("MUsers.list_users", "{\"show_next\": \"NO\", \"list\": [], \"paged\": \"{players_paged}\"}"))) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory", "call TableViewCell_InventoryType1#1.TradeButtonPushed");
			// Because the first page said show_next YES, the popup goes on to ask for page 2.
			Assert.Equal("2", game.Sent("MUsers/list_users").Parameters["pages"]);
			Assert.Contains("nickname: Sal", screen);
			// An empty later page must not clear the rows from page 1 or show the no-results
			// label.
			Assert.False(game.Active<TradeType1Popup>().noResultsOutputLabel.gameObject.activeSelf);
		}
	}

	[Fact]
	public void SendCommoditiesToAPlayer()
	{
		using (var game = new TestGame()) {
			// Trading commodities from another player's profile lists the commodities with their
			// quantities.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeOtherPlayerProfile 44", "call OtherPlayerProfilePanel.OnTradeCommodityPressed");
			Assert.Contains("titleText: Coke\n  subTitleText: Qty: 300", screen);
			// Picking the second commodity names the profile's player in the prompt.
			Assert.Contains("To send Coke to Vinnie", game.Do("call TableViewCell_Commodities#2.CellClicked"));
			// DoTradeCommodity takes the amount first, then the price.
			game.Do("call TradeCommoditiesPopup.DoTradeCommodity 10 0");
			var sent = game.Sent("MUsers/trade_commodities").Parameters;
			// The receiver is 44, the player whose profile was opened.
			Assert.Equal(("44", "2", "10", "0"), (sent["receiver_users_id"], sent["commodities_id"], sent["amount"], sent["price_requested"]));
		}
	}

	[Fact]
	public void SendItemsToAPlayer()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeOtherPlayerProfile 44", "call OtherPlayerProfilePanel.OnTradeItemPressed");
			Assert.NotNull(game.Sent("MUtils/list_item_types_trade"));
			// The item types are loaded first, then the items of the type with id 1.
			Assert.Equal("1", game.Sent("MUsers/user_items_by_types").Parameters["item_types_id"]);
			Assert.Contains("titleText: Glock", screen);
			Assert.Contains("availableLbl: Available: 9", screen);
			// Typing a price and pressing the row's button sends one item at that price.
			game.Do("type TableViewCell_Item_Trade#1.priceTextfield 500", "call TableViewCell_Item_Trade#1.MainButtonClicked");
			GameServer.Request trade = game.Sent("MUsers/trade_item");
			Assert.Equal("44", trade.Parameters["receiver_users_id"]);
			Assert.Equal("11", trade.Parameters["items_id"]);
			Assert.Equal("500", trade.Parameters["price_requested"]);
			Assert.Equal("1", trade.Parameters["amount"]);
			// A non-numeric price shows an error and sends nothing, so the last trade_item is
			// still the one above.
			screen = game.Do("type TableViewCell_Item_Trade#2.priceTextfield lots", "call TableViewCell_Item_Trade#2.MainButtonClicked");
			Assert.Contains("Invalid price value.", screen);
			Assert.Equal("11", game.Sent("MUsers/trade_item").Parameters["items_id"]);
		}
	}

	[Fact]
	public void ASecondBlingTradeNeedsAPriceAndGoesToTheNewPick()
	{
		using (var game = new TestGame()) {
			// The first bling trade goes to the first picked player at 500.
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeRareBling", "call TableViewCell_RareBling#1.TradeButtonPushed", "call TableViewCell_PlayerListType1#1.CellHasBeenPushed",
				"type TradeType2Popup.valuePerItemTextField 500", "call TradeType2Popup.TradeButtonPushed");
			game.Do("call TableViewCell_RareBling#1.TradeButtonPushed", "call TableViewCell_PlayerListType1#2.CellHasBeenPushed", "type TradeType2Popup.valuePerItemTextField abc");
			// A text price in the reopened popup turns trading off again.
			Assert.False(game.Active<TradeType2Popup>().tradeButton.isEnabled);
			game.Do("type TradeType2Popup.valuePerItemTextField 700", "call TradeType2Popup.TradeButtonPushed");
			var sent = game.Sent("MBling_Unity/send_trade").Parameters;
			// Bling trades send the price as money, to the newly picked player 8.
			Assert.Equal(("8", "700"), (sent["receiver_users_id"], sent["money"]));
		}
	}

	[Fact]
	public void BlingTradePlayerListComesBackAfterNoResults()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeRareBling", "call TableViewCell_RareBling#1.TradeButtonPushed");
			// The default players reply is kept so it can be put back after the empty search.
			string players = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "answers", "MUsers.list_users.json"));
			// An empty list reply makes the search end with no results.
			game.Answer("MUsers.list_users", "{\"show_next\": \"NO\", \"list\": []}");
			game.Do("type TradeType2Popup.searchTextField nobody", "call TradeType2Popup.SearchButtonPushed");
			// With no results, the label shows and no player cells are left.
			Assert.True(game.host.root.GetComponentInChildren<TradeType2Popup>().noResultsOutputLabel.gameObject.activeSelf);
			Assert.Null(game.Active<TableViewCell_PlayerListType1>());
			// Putting the default reply back lets the next search fill the list again and hide the
			// label.
			game.Answer("MUsers.list_users", players);
			string screen = game.Do("type TradeType2Popup.searchTextField Sal", "call TradeType2Popup.SearchButtonPushed");
			Assert.Equal("Sal", game.Sent("MUsers/list_users").Parameters["searchString"]);
			Assert.Contains("nickname: Vito", screen);
			Assert.False(game.Active<TradeType2Popup>().noResultsOutputLabel.gameObject.activeSelf);
		}
	}
}
