/*
 * Exercises the commodities and weapons marketplaces: opening them, narrowing searches, paging,
 * buying and withdrawing offers, and opening an owner's profile. Market returns a game that is
 * already logged in and showing the commodities panel. Rows counts the offer cells under the scene
 * root. Checks read the parameters of the last recorded search, and use Requests[^1] to see which
 * request came last.
 */
using System.Linq;
using Xunit;

public class MarketplaceTests
{
	/// <summary>
	/// Returns a live TestGame; every caller wraps it in a using block so it is disposed after the
	/// test.
	/// </summary>
	static TestGame Market()
	{
		var game = new TestGame();
		game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeCommoditiesMarketplace");
		return game;
	}

	static int Rows(TestGame game)
	{
		// Counts every commodities cell under the root, so rows from appended pages add up.
		return game.host.root.GetComponentsInChildren<TableViewCell_CommoditiesMarketplace>().Length;
	}

	[Fact]
	public void MarketplaceListsOffersOfTheChosenType()
	{
		using (var game = Market()) {
			var sent = game.Sent("MMarketplace/search_marketplace_unity").Parameters;
			// The first search asks for page 1 with commodity id 0, cheapest unit price first.
			Assert.Equal(("1", "0", "unit_price ASC"), (sent["pages"], sent["commodities_id"], sent["order_by"]));
			string screen = game.host.Screen();
			Assert.Contains("totalPriceValueLabel: $1,000", screen);
			Assert.Contains("timerLabel: 01:00:00", screen);
			Assert.Contains("owner_name: Vito", screen);
			// The third entry of the type list searches with commodities id 1, and the selector
			// then reads Weed.
			screen = game.Do("call CommoditiesMarketplace.CommodityTypeSelectionButtonPushed", "call TableViewCell_TitleWithSimpleTable#3.CellClicked");
			Assert.Equal("1", game.Sent("MMarketplace/search_marketplace_unity").Parameters["commodities_id"]);
			Assert.Contains("selectionButtonLabel: Weed", screen);
		}
	}

	[Fact]
	public void FilterNarrowsTheSearch()
	{
		using (var game = Market()) {
			// Cell #4 of the filter's type list picks commodity id 2, which the selector shows as
			// Coke.
			game.Do("call CommoditiesMarketplace.FilterButtonPushed", "type CommoditiesMarketplaceFilter.ownerNameTextField Vito", "call TableViewCell_CommoditiesMarketplaceFilter#4.CellClicked");
			// byQuantity with descending produces order_by "quantity DESC"; a filter search starts
			// again at page 1.
			string screen = game.Do("type CommoditiesMarketplaceFilter.byQuantity true", "type CommoditiesMarketplaceFilter.descending true", "call CommoditiesMarketplaceFilter.SearchButtonPushed");
			var sent = game.Sent("MMarketplace/search_marketplace_unity").Parameters;
			Assert.Equal(("Vito", "2", "quantity DESC", "1"), (sent["owner_name"], sent["commodities_id"], sent["order_by"], sent["pages"]));
			Assert.Contains("selectionButtonLabel: Coke", screen);
		}
	}

	[Fact]
	public void NextPagesAppendAndARefreshStartsOver()
	{
		using (var game = Market()) {
			// Moving the slider to its end asks for the next page; the wait lets that request
			// finish.
			game.Active<CommoditiesMarketplace>().tableVerticalSlider.value = 1;
			game.Do("wait 0.1");
			Assert.Equal("2", game.Sent("MMarketplace/search_marketplace_unity").Parameters["pages"]);
			// Four rows after page 2 means the page was appended to the first; the two rows after
			// the buy mean a refresh replaces them.
			Assert.Equal(4, Rows(game));
			// the last page said there is no next one
			Assert.Equal(2, game.host.server.Requests.Count(r => r.Event == "search_marketplace_unity"));
			game.Do("call TableViewCell_CommoditiesMarketplace.BuyButtonPushed");
			Assert.Equal("101", game.Sent("MMarketplace/buy_commodity").Parameters["marketplace_id"]);
			// The buy restarts the search at page 1.
			Assert.Equal("1", game.Sent("MMarketplace/search_marketplace_unity").Parameters["pages"]);
			Assert.Equal(2, Rows(game));
		}
	}

	[Fact]
	public void OwnOffersAreWithdrawnOthersBought()
	{
		using (var game = Market()) {
			// Row 2 is the player's own offer, so it shows cancel and hides buy.
			var own = (TableViewCell_CommoditiesMarketplace)game.host.Find("TableViewCell_CommoditiesMarketplace#2");
			Assert.True(own.cancelButton.gameObject.activeSelf);
			Assert.False(own.buyButton.gameObject.activeSelf);
			string screen = game.Do("call TableViewCell_CommoditiesMarketplace#2.CancelButtonPushed");
			Assert.Equal("102", game.Sent("MMarketplace/cancel_entry").Parameters["marketplace_id"]);
			Assert.Contains("Your offer 102 has been withdrawn.", screen);
			// Withdrawing ends with a fresh search as the last request.
			Assert.Equal("search_marketplace_unity", game.host.server.Requests[^1].Event);
			screen = game.Do("call TableViewCell_CommoditiesMarketplace#1.GoToProfileButtonPushed");
			Assert.Equal("8", game.Sent("MUsers/list_basic_info_unity").Parameters["id"]);
			Assert.Contains("[panel OtherPlayerProfile]", screen);
		}
	}

	[Fact]
	public void WeaponsMarketListsBuysAndWithdraws()
	{
		using (var game = new TestGame()) {
			string screen = game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeWeaponsMarket");
			Assert.NotNull(game.Sent("MWeaponsMarketplace/list_weapons"));
			// On opening, the weapons search is sent with item_id 0.
			Assert.Equal("0", game.Sent("MWeaponsMarketplace/search_weapons_market").Parameters["item_id"]);
			Assert.Contains("item_name: Glock", screen);
			screen = game.Do("call WeaponsMarketplace.WeaponTypeSelectionButtonPushed");
			Assert.Contains("text: Rifles", screen);
			// The second entry searches with item_id 1 and relabels the selector My Stuff.
			screen = game.Do("call TableViewCell_TitleWithSimpleTable#2.CellClicked");
			Assert.Equal("1", game.Sent("MWeaponsMarketplace/search_weapons_market").Parameters["item_id"]);
			Assert.Contains("selectionButtonLabel: My Stuff", screen);
			// The SimplePopup from the buy is dismissed before row 2's cancel; the last request is
			// again a search.
			game.Do("call TableViewCell_WeaponsMarket.BuyButtonPushed", "call SimplePopup.OKClicked", "call TableViewCell_WeaponsMarket#2.CancelButtonPushed");
			Assert.Equal("711", game.Sent("MWeaponsMarketplace/buy_item_from_market").Parameters["market_id"]);
			Assert.Equal("721", game.Sent("MWeaponsMarketplace/cancel_entry").Parameters["market_id"]);
			Assert.Equal("search_weapons_market", game.host.server.Requests[^1].Event);
		}
	}

	[Fact]
	public void EmptySearchSaysNothingFound()
	{
		// The constructor tuple replaces the weapons search reply with an empty JSON array for
		// this game.
		using (var game = new TestGame(("MWeaponsMarketplace.search_weapons_market", "[]"))) {
			string screen = game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeWeaponsMarket");
			Assert.Contains("No weapons found.", screen);
		}
	}
}
