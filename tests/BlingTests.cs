/*
 * Covers the achievements, bling upgrades, rare bling, reputation and profile attribute screens,
 * each opened by panel type on a new account. Buying, selling and trading go through confirmation
 * or trade popups. The tests check that no request leaves before the player confirms, and which
 * list is fetched again afterwards. Layout is read through widget fields: sprite widths for
 * progress bars, label colours for rows and active flags for ownership markers.
 */
using UnityEngine;
using Xunit;

public class BlingTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void AchievementsListWithProgress()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeAchievements");
			Assert.NotNull(game.Sent("MUtils/get_achivements_list_all_unity"));
			Assert.Contains("name: Hustler", screen);
			Assert.Contains("achievementsStatusLabel: 40/100", screen);
			// a row with no progress gets the plain prefab
			Assert.Contains("name: First Blood", screen);
			// Only one row uses the achievements cell type, so the First Blood row is drawn with
			// another prefab.
			Assert.Single(game.host.root.GetComponentsInChildren<TableViewCell_Achievements>());
		}
	}

	[Fact]
	public void BlingUpgradesBuyNextAndSellCurrent()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeBlingUpgrades");
			Assert.Contains("name: Steel Watch", screen);
			Assert.Contains("price: $90,000", screen);
			BlingUpgradesPanel panel = game.Active<BlingUpgradesPanel>();
			// The second upgrade group's current item shows its not-owned background.
			var cars = panel.blingUpgradeGroupList[1].blingUpgradeGroup.GetComponent<BlingUpgradesGroup>();
			Assert.True(cars.currentSubgroup.GetComponent<BlingUpgradesSubGroupCurrent>().blingNotOwnBgSprite.activeSelf);
			screen = game.Do("call BlingUpgradesSubGroupNext#1.BuyButtonPushed");
			Assert.Contains("Are you sure you want to buy this watch?", screen);
			// Nothing is bought until the confirm popup's OK is pressed.
			Assert.Null(game.Sent("MBling_Unity/buy"));
			int before = game.host.server.Requests.FindAll(r => r.Event == "index").Count;
			game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("102", game.Sent("MBling_Unity/buy").Parameters["bling_id"]);
			// A successful buy fetches the index list exactly once more.
			Assert.Equal(before + 1, game.host.server.Requests.FindAll(r => r.Event == "index").Count);
			screen = game.Do("call BlingUpgradesSubGroupCurrent#3.SellButtonPushed");
			Assert.Contains("Are you sure you want to sell this house?", screen);
			game.Do("call ConfirmPopup.CancelClicked");
			// Cancel closes the confirmation without sending the sale.
			Assert.Null(game.Sent("MBling_Unity/sell"));
			game.Do("call BlingUpgradesSubGroupCurrent#3.SellButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal("301", game.Sent("MBling_Unity/sell").Parameters["bling_id"]);
		}
	}

	[Fact]
	public void RareBlingIsOfferedThroughTheBlingTradePopup()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeRareBling");
			Assert.Contains("infoTextLabel: You will receive 500 street cred when you aquire this item.", screen);
			Assert.Contains("equippedValueLabel: 1/3", screen);
			// The second rare bling row starts with its trade button disabled, while the first
			// opens the Bling Trade popup.
			Assert.False(((TableViewCell_RareBling)game.host.Find("TableViewCell_RareBling#2")).tradeButton.isEnabled);
			screen = game.Do("call TableViewCell_RareBling#1.TradeButtonPushed");
			Assert.Contains("titleLabel: Bling Trade", screen);
			Assert.Contains("valueTitleLabel: Ask Price", screen);
			game.Do("type TradeType2Popup.valuePerItemTextField 40000", "call TableViewCell_PlayerListType1#1.CellHasBeenPushed");
			// With an asking price typed and a receiving player picked, the trade button turns on.
			Assert.True(game.Active<TradeType2Popup>().tradeButton.isEnabled);
			game.Do("call TradeType2Popup.TradeButtonPushed");
			GameServer.Request trade = game.Sent("MBling_Unity/send_trade");
			Assert.Equal("40000", trade.Parameters["money"]);
			Assert.Equal("7", trade.Parameters["receiver_users_id"]);
			Assert.Equal("401", trade.Parameters["bling_id"]);
			// After the trade, the rare list is the last request made, and the trade popup is
			// gone.
			Assert.Equal("rare", game.host.server.Requests[game.host.server.Requests.Count - 1].Event);
			Assert.Null(game.Active<TradeType2Popup>());
		}
	}

	[Fact]
	public void ReputationShowsRankProgressAndItemsWon()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeReputation");
			Assert.NotNull(game.Sent("MUserReputations/get_reputation_details"));
			Assert.NotNull(game.Sent("MUserReputations/get_user_items_won_unity"));
			Assert.Contains("rank_name: Thug", screen);
			Assert.Contains("repStatusValueLabel: 300/1,200", screen);
			// 300 of 1,200 points is a quarter, which gives the red bar a width of 50.
			Assert.Equal(50, game.Active<ReputationPanel>().repStatusRedBkSprite.width);
			// a header before every five items
			Assert.Contains("text: Reputation Level 0 Rewards", screen);
			Assert.Contains("text: Reputation Level 1 Rewards", screen);
			// The items answered produce two headers, one for each reputation level.
			Assert.Equal(2, game.host.root.GetComponentsInChildren<TableViewCell_ReputationHeader>().Length);
			Assert.Contains("itemNameLabel: Brass Knuckles", screen);
			// The name on row 1 is white and the one on row 3 is black.
			Assert.Equal(Color.white, game.Active<TableViewCell_ReputationItems>().itemNameLabel.color);
			Assert.Equal(Color.black, ((TableViewCell_ReputationItems)game.host.Find("TableViewCell_ReputationItems#3")).itemNameLabel.color);
			screen = game.Do("call TableViewCell_ReputationItems#1.ShowItemDescription");
			Assert.Contains("itemDescriptionLabel: Won at level 0.", screen);
			// the top rank has no next rank: a full bar
			game.Answer("MUserReputations.get_reputation_details", "{\"rank_name\": \"Kingpin\", \"rep_points\": \"5000\", \"next_rank_points\": \"0\"}");
			// Leaving for Home and reopening makes the panel fetch the replaced details.
			screen = game.Do("call PanelsManager.ShowPanel PanelTypeHomeView", "call PanelsManager.ShowPanel PanelTypeReputation");
			Assert.Contains("rank_name: Kingpin", screen);
			Assert.Equal(game.Active<ReputationPanel>().repStatusGrayBkSprite.width, game.Active<ReputationPanel>().repStatusRedBkSprite.width);
		}
	}

	[Fact]
	public void SpecialAttributesOnTheProfileCountDown()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeOtherPlayerProfile 44");
			Assert.Contains("name: Double cash", screen);
			Assert.Contains("timerLabel: 01:30:00", screen);
			// Two one-second waits take the timer from 01:30:00 to 01:29:58, one second per tick.
			Assert.Contains("timerLabel: 01:29:58", game.Do("wait 1", "wait 1"));
		}
	}
}
