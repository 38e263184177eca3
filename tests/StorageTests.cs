/*
 * Exercises the storage panel and the grow house after a new account is created: listing goods,
 * upgrading space, selling, trading, using goods and hiring hustlers. Each test checks the request
 * parameters and the labels that follow. Storage builds a TestGame with optional reply overrides,
 * creates the account and opens storage. Popups are driven by typing into their fields and calling
 * their buttons. Commodity id 1 belongs to the row the cell calls act on with the default replies.
 */
using Xunit;

public class StorageTests
{
	/// <summary>
	/// Returns the game undisposed. Callers must wrap it in a using block so the host stops and the
	/// temporary folder is removed.
	/// </summary>
	static TestGame Storage(params (string, string)[] answers)
	{
		var game = new TestGame(answers);
		game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeStorage");
		return game;
	}

	[Fact]
	public void StorageListsCommoditiesAndUpgrades()
	{
		using (var game = Storage()) {
			string screen = game.host.Screen();
			Assert.NotNull(game.Sent("MUsers/user_storage_unity"));
			Assert.Contains("freeSpaceValueLabel: 1,200 / 2,000", screen);
			Assert.Contains("commodityNameLabel: Weed", screen);
			Assert.Contains("inStockQuantityValueLabel: 500", screen);
			// Upgrade asks for confirmation first, and the upgrade request is sent only after OK.
			Assert.Contains("Are you sure you want to upgrade your storage?", game.Do("call StoragePanel.UpdateStorageButtonPushed"));
			screen = game.Do("call ConfirmPopup.OKClicked");
			Assert.NotNull(game.Sent("MUsers/upgrade_storage"));
			// After the upgrade both numbers rise by 1,000, from 1,200 / 2,000 to 2,200 / 3,000.
			Assert.Contains("freeSpaceValueLabel: 2,200 / 3,000", screen);
		}
	}

	[Fact]
	public void SellingPlacesTheCommodityOnTheMarketplace()
	{
		using (var game = Storage()) {
			// A non-numeric price keeps the sell button off, so no sale can be placed with text in
			// a number field.
			game.Do("call TableViewCell_StorageCommodity.SellButtonPushed", "type SellType1Popup.quantityTextField 20", "type SellType1Popup.valuePerItemTextField abc");
			Assert.False(game.Active<SellType1Popup>().sellButton.isEnabled);
			string screen = game.Do("type SellType1Popup.valuePerItemTextField 30");
			Assert.True(game.Active<SellType1Popup>().sellButton.isEnabled);
			// The total is quantity times price per item: 20 × 30 gives $600.
			Assert.Contains("totalValueLabel: $600", screen);
			game.Do("call SellType1Popup.OKClicked");
			var sent = game.Sent("MMarketplace/place_commodity").Parameters;
			// The values are sent as typed, together with commodity id 1.
			Assert.Equal(("20", "30", "1"), (sent["quantity"], sent["price_per_unit"], sent["commodities_id"]));
		}
	}

	[Fact]
	public void TradingSendsToThePickedPlayer()
	{
		using (var game = Storage()) {
			// A price of 0 is accepted for a commodity trade once a player cell is picked.
			game.Do("call TableViewCell_StorageCommodity.TradeButtonPushed", "call TableViewCell_PlayerListType1#2.CellHasBeenPushed",
				"type TradeType1Popup.quantityTextField 10", "type TradeType1Popup.valuePerItemTextField 0", "call TradeType1Popup.TradeButtonPushed");
			var sent = game.Sent("MUsers/trade_commodities").Parameters;
			Assert.Equal(("10", "0", "1"), (sent["amount"], sent["price_requested"], sent["commodities_id"]));
			// The receiver id comes from the picked cell, so the test only checks that one is
			// present.
			Assert.False(string.IsNullOrEmpty(sent["receiver_users_id"]));
			// After the trade, the storage list is requested again, and that is the very last
			// request.
			Assert.Equal("MUsers/user_storage_unity", game.host.server.Requests[^1].Class + "/" + game.host.server.Requests[^1].Event);
		}
	}

	[Fact]
	public void UsingACommodityPicksHealthStaminaOrHeat()
	{
		using (var game = Storage()) {
			// Use first asks the server how this commodity can be used, then lists the answers as
			// options.
			string screen = game.Do("call TableViewCell_StorageCommodity.UseButtonPushed");
			Assert.Equal("1", game.Sent("MUtils/list_commodities_for_use").Parameters["commodities_id"]);
			Assert.Contains("titleLabel: Weed options", screen);
			Assert.Contains("text: Use 10 bags for 10 stamina", screen);
			// With the default reply, the second option regenerates stamina and the third
			// regenerates heat. Health is never chosen in this test.
			game.Do("call TableViewCell_UseCommodities#2.CellClicked");
			Assert.Equal("regenerate_stamina", game.Sent("MUsers/user_comm_regenerate_stamina").Parameters["identifier"]);
			// The result popup must be closed before Use can be pressed again.
			game.Do("call SimplePopup.OKClicked", "call TableViewCell_StorageCommodity.UseButtonPushed", "call TableViewCell_UseCommodities#3.CellClicked");
			Assert.Equal("1", game.Sent("MUsers/user_comm_regenerate_heat").Parameters["commodities_id"]);
			Assert.Null(game.Sent("MUsers/user_comm_regenerate_health"));
		}
	}

	[Fact]
	public void HustlersAreHiredListedAndTheirHistoryShown()
	{
		using (var game = Storage()) {
			string screen = game.Do("call TableViewCell_StorageCommodity.HireHustlersPushed");
			Assert.Contains("Weed price on the street is", screen);
			Assert.Contains("Hustlers sell your bags on the street for a day.", screen);
			game.Do("type HireHustlersPopup.hustlersNumberTextField 5", "call HireHustlersPopup.OKClicked");
			// The number of hustlers and the commodity id are both sent as strings.
			Assert.Equal(("5", "1"), (game.Sent("MUsers/hire_hustlers").Parameters["hustlers_no"], game.Sent("MUsers/hire_hustlers").Parameters["commodities_id"]));
			screen = game.Do("call SimplePopup.OKClicked", "call StoragePanel.HiredHustlersButtonPushed");
			Assert.Contains("You have hired 5 hustlers to sell some of yours Weed bags", screen);
			// OK closes the hired-hustlers list, so its name disappears from the screen.
			Assert.DoesNotContain("HiredHustlersListPopup", game.Do("call HiredHustlersListPopup.OKClicked"));
			// The history comes from the default reply, where 5 hustlers sold 50 bags.
			Assert.Contains("mainLabel: 5 hustlers sold 50 bags of Weed", game.Do("call StoragePanel.HustlersHistoryButtonPushed"));
		}
	}

	[Fact]
	public void GrowHouseIsBoughtRunAndAbandoned()
	{
		using (var game = new TestGame()) {
			// The grow house is opened directly rather than through Storage, because it is a
			// separate panel.
			string screen = game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeGrowHouse");
			Assert.Contains("label: Buy Grow House", screen);
			// Buying goes through the confirm popup, then a result popup that must be closed.
			game.Do("call GrowHousePanel.UpgradeGrowHouseButtonPushed", "call ConfirmPopup.OKClicked", "call SimplePopup.OKClicked");
			Assert.NotNull(game.Sent("MUsers/add_grow_house"));
			screen = game.Do("call GrowHousePanel.StopStartProductionButtonPushed");
			// Pressing start/stop while production is stopped opens a list of goods to produce
			// instead of sending a request.
			Assert.Contains("growHouseHelpText: Production is currently stopped!", screen);
			Assert.Contains("titleText: Coke", screen);
			// The second row is Coke, which is sent as commodities_id 2.
			screen = game.Do("call TableViewCell_CommoditiesType1#2.CellClicked");
			Assert.Equal("2", game.Sent("MUsers/start_production").Parameters["commodities_id"]);
			Assert.Contains("commodityInProductionLabel: Producing: Coke", screen);
			// Pressing the same button while producing stops production and turns its label back
			// to Start Production.
			screen = game.Do("call SimplePopup.OKClicked", "call GrowHousePanel.StopStartProductionButtonPushed");
			Assert.NotNull(game.Sent("MUsers/stop_production"));
			Assert.Contains("label: Start Production", screen);
			game.Do("call SimplePopup.OKClicked", "call GrowHousePanel.AbandonGrowHouseButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.NotNull(game.Sent("MUsers/abandon_grow_house"));
			// Abandoning the grow house sets the current level back to 0.
			Assert.Contains("currentLevelLabel: Current Level   0", game.host.Screen());
		}
	}
}
