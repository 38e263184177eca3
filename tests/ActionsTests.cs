/*
 * Drives the Actions panel through scripted taps against canned server answers, then checks the
 * screen text and the requests sent. Each test starts a new TestGame, creates the account, opens
 * the panel and asserts on labels and on game.Sent, which returns the request made for a class and
 * event. The tests cover earning cash, earning reputation, buying or equipping missing items, and
 * the shorter list shown while in jail.
 */
using Xunit;

public class ActionsTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";
	const string Open = "call PanelsManager.ShowPanel PanelTypeActions";

	[Fact]
	public void EarnCashListsActionsAndTakesOne()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Open);
			Assert.Contains("[panel Actions] Actions", screen);
			Assert.Contains("action_name: Hijack a car", screen);
			Assert.Contains("cashEarningMargineLbl: $3,500 - $6,500", screen);
			// Taking the second cash action sends its id, and the returned screen shows both the
			// result popup and the updated header cash.
			screen = game.Do("call TableViewCell_TheActionsEarnCash#2.DoActionButtonPushed");
			Assert.Equal("2", game.Sent("MUsers/take_action").Parameters["actions_id"]);
			Assert.Contains("textLbl: Action 2 done: you earned $1,120.", screen);
			Assert.Contains("cashLabel: 16.12K", screen);
		}
	}

	[Fact]
	public void EarnReputationShowsStatusAndLevels()
	{
		using (var game = new TestGame()) {
			// The second top menu button switches the panel to the reputation tab.
			string screen = game.Do(Start, Open, "call GeneralTopMenuButton#2.ButtonClicked");
			Assert.Contains("repPointsLabel: 1,200 / 2,500", screen);
			// One continuous block fixes the order of the row labels: a rank level, the reputation
			// earned, the action name, then the next row's level.
			Assert.Contains("actionRankNameLbl: Level 1 - Thug\n  repEarnValueLbl: 3\n  action_name: Tag a rival's wall\n  actionRankNameLbl: Level 2 - Hustler", screen);
			screen = game.Do("call TableViewCell_TheActionsEarnRep#2.DoActionButtonPushed");
			Assert.Equal("12", game.Sent("MUserReputations/take_action_rep").Parameters["actions_id"]);
			Assert.Contains("your reputation grew", screen);
		}
	}

	// UIButton#6 and #7 are the overlays of the second action's items (after the header's two and the menu's two, then the first action's).
	[Fact]
	public void MissingItemsAreBoughtOrEquipped()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Open, "call UIButton#6.DoClick");
			Assert.Contains("explaineLabel: You have 1 Pistol(s) unequipped in your inventory. So you need to buy 1 more Pistol(s).", screen);
			// OK on the popup buys the missing Pistol, and the result popup is then closed. One
			// unequipped plus one bought gives the equip_amount of 2.
			game.Do("call BuyAndEquipItemsType1Popup.OKClicked", "call SimplePopup.OKClicked");
			var sent = game.Sent("MUsers/buy_equip_item").Parameters;
			Assert.Equal(("7", "1", "2"), (sent["item_id"], sent["buy_amount"], sent["equip_amount"]));
			// The actions list is requested once on opening and once more after the purchase.
			Assert.Equal(2, game.host.server.Requests.FindAll(r => r.Event == "user_actions_unity").Count);
			// Item 9 needs nothing bought, so its overlay opens the equip-only popup, which sends
			// buy_amount 0 and equip_amount 1.
			Assert.Contains("neededValueLabel: 1", game.Do("call UIButton#7.DoClick"));
			screen = game.Do("call EquipItemsType1Popup.OKClicked");
			sent = game.Sent("MUsers/buy_equip_item").Parameters;
			Assert.Equal(("9", "0", "1"), (sent["item_id"], sent["buy_amount"], sent["equip_amount"]));
			Assert.Contains("You bought 0 and equipped 1 of item 9.", screen);
		}
	}

	[Fact]
	public void InJailOnlyJailActionsShow()
	{
		using (var game = new TestGame()) {
			// Going to jail from the police station before the panel opens makes it list jail
			// actions only.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePoliceStation", "call PoliceStationPanel.GoToJail", Open);
			Assert.Contains("[panel Actions] Jail Actions", screen);
			Assert.DoesNotContain("Earn Cash", screen);
			Assert.Contains("action_name: Bribe a guard", screen);
			screen = game.Do("call TableViewCell_JailActionsEarnCash.DoActionButtonPushed");
			Assert.Equal("21", game.Sent("MUsers/jail_take_actions").Parameters["actions_id"]);
			Assert.Contains("textLbl: Action 21 done: you earned $180.", screen);
			// After the result popup closes, an item overlay reports the commodity shortage (3
			// needed, 1 stored), and its OK leads to the marketplace.
			Assert.Contains("You need 3 Weeds to perform the action but you have in storage only 1.", game.Do("call SimplePopup.OKClicked", "call UIButton#3.DoClick"));
			Assert.Contains("[panel CommoditiesMarketplace]", game.Do("call GoToMarketplaceType1Popup.OKClicked"));
		}
	}
}
