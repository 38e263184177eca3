/*
 * Tests the diamond store, in-app purchases and diamond spending in a scripted TestGame session.
 * Purchases go through UnityEngine.Purchasing, and product details come from the Purchaser
 * component on GameManager. A declined payment shows a popup, while UnityPurchasing.Pay completes
 * a purchase and leads to a receipt check. The spending screens list actions from the server,
 * confirm each purchase in a popup, and then reload their list.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class DiamondsTests
{
	[Fact]
	public void StoreShowsItsOffers()
	{
		using (var game = new TestGame()) {
			string screen = game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeHomeView_Store");
			Assert.NotNull(game.Sent("MStoreDiamonds/store_details"));
			Assert.Contains("[panel HomeView_Store] Store", screen);
			Assert.Contains("label: Win free diamonds", screen);
		}
	}

	[Fact]
	public void StoreHidesWinDiamondsUnlessOffered()
	{
		// The override answer sets show_win_diamonds to 0, which must hide the free diamonds entry
		// that the default answer shows.
		using (var game = new TestGame(("MStoreDiamonds.store_details", "{\"show_win_diamonds\": \"0\"}"))) {
			string screen = game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeHomeView_Store");
			Assert.DoesNotContain("Win free diamonds", screen);
		}
	}

	[Fact]
	public void BuyingAPackFailsUnpaid()
	{
		using (var game = new TestGame()) {
			game.Do("call CreateAccountScript.CreateAccountPushed Tony");
			// Price text and currency are set on the product's metadata before the panel opens, so
			// the IAP cell's title reads 0.99 EUR.
			Product product = GameManager.instance.GetComponent<Purchaser>().GetIAPDetails("diamonds_100");
			product.metadata.localizedPriceString = "0.99";
			product.metadata.isoCurrencyCode = "EUR";
			string screen = game.Do("call PanelsManager.ShowPanel PanelTypeBuyDiamonds");
			Assert.NotNull(game.Sent("MStore/get_buy_categories"));
			Assert.Contains("titleText: 0.99 EUR", screen);
			Assert.Contains("value: $4.99", screen);
			Assert.Contains("diamonds: 550 Diamonds", screen);
			// Clicking the pack fails with PaymentDeclined. Once that popup is dismissed, a pack
			// the store does not know fails too.
			Assert.Contains("textLbl: The purchase failed: PaymentDeclined", game.Do("call TableViewCell_IAP.CellClicked"));
			// a pack the store does not know can't be bought
			Assert.Contains("textLbl: This product is not available in the store.", game.Do("call SimplePopup.OKClicked", "call TableViewCell_BuyDiamonds.CellClicked"));
			// Neither failed purchase may send a receipt for validation.
			Assert.Null(game.Sent("MStore/validate_purchase"));
		}
	}

	[Fact]
	public void APaidPurchaseSendsItsReceipt()
	{
		using (var game = new TestGame()) {
			game.Do("call CreateAccountScript.CreateAccountPushed Tony");
			// Pay reports the purchase as Complete right away. The wait gives the client a second
			// to send validate_purchase with the product id and the receipt.
			Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.Pay("diamonds_100", "receipt-1"));
			game.Do("wait 1");
			GameServer.Request sent = game.Sent("MStore/validate_purchase");
			Assert.Equal("diamonds_100", sent.Parameters["product_id"]);
			Assert.Equal("receipt-1", sent.Parameters["receipt"]);
		}
	}

	[Fact]
	public void SpendingDiamondsConfirmsThenRefreshes()
	{
		using (var game = new TestGame()) {
			// Panel argument 1 loads the refills actions, after the list of action types.
			string screen = game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeSpendRC 1");
			Assert.NotNull(game.Sent("MUsers/cp_actions_types"));
			Assert.Equal("refills", game.Sent("MUsers/cp_actions_by_type_unity").Parameters["type"]);
			Assert.Contains("Stats", screen);
			Assert.Contains("titleText: Refill health (refills)", screen);
			Assert.Contains("bodyTextLabel: Refill your health for 10 diamonds?", game.Do("call TableViewCell_SpendRC.MainButtonClicked"));
			game.Do("call ConfirmPopup.OKClicked");
			// Confirming sends refill_health and then reloads the list, so those must be the last
			// two requests, in that order.
			var sent = game.host.server.Requests;
			Assert.Equal("refill_health", sent[sent.Count - 2].Event);
			Assert.Equal("cp_actions_by_type_unity", sent[sent.Count - 1].Event);
		}
	}

	[Fact]
	public void SliderActionsBuyInSteps()
	{
		using (var game = new TestGame()) {
			game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeSpendRC 0");
			// the slider snaps to steps of 5
			Assert.Contains("sliderValueLbl: 5\n", game.Do("call TableViewCell_SpendRC#2.PlusPushed", "call TableViewCell_SpendRC#2.PlusPushed", "call TableViewCell_SpendRC#2.MinusPushed"));
			// With the slider at 0.45, the client asks for 25 strength at one diamond each;
			// confirm_buy_stats_unity is sent before the popup shows. After OK, buy_stats carries
			// the same 25.
			string screen = game.Do("type TableViewCell_SpendRC#2.mainSlider 0.45", "call TableViewCell_SpendRC#2.MainButtonClicked");
			Assert.Equal("strength", game.Sent("MUsers/confirm_buy_stats_unity").Parameters["stats"]);
			Assert.Contains("Buy 25 strength for 25 diamonds?", screen);
			game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("25", game.Sent("MUsers/buy_stats").Parameters["amount"]);
		}
	}
}
