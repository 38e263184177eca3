/*
 * Drives the Cartel Wars screens through TestGame, a scripted session that takes command strings,
 * returns the rendered screen as text and records each server request. Each test creates an
 * account first and opens the map or tops panel. It then clicks tiles, popups and table cells. It
 * checks both the parameters of the latest request that Sent finds for a module/event and the
 * labels on the returned screen.
 */
using Xunit;

public class CartelWarsTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void MapShowsHoodsStatsAndAHoodsBlocks()
	{
		// Clicking a hood replaces the hood view with its blocks. The list_blocks request carries
		// the hood id of tile 1, and the hood title label must be gone.
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCartelWarsMap");
			Assert.Contains("ownerLbl: Owner: ElJefe", screen);
			Assert.Contains("ownerLbl: FREE: $250,000", screen);
			Assert.Contains("hoodlums: 120", screen);
			screen = game.Do("call HoodTile#1.HoodClicked");
			Assert.Equal("1", game.Sent("MWarsHoodsBlocks/list_blocks").Parameters["hoods_id"]);
			Assert.Contains("blocksTitleLbl: Little Havana", screen);
			Assert.Contains("ownerLbl: Block is YOURS", screen);
			Assert.DoesNotContain("hoodTitleLbl", screen);
		}
	}

	[Fact]
	public void HoodAndBlockActionsAskWhereTheCodeDoesAndRefresh()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCartelWarsMap");
			Assert.Contains("resistance: 340", game.Do("call HoodTile#1.ShowHoodDetails"));
			// Hood 2 is bought without a confirm popup, and the refreshed data shows one hood
			// owned. Hood 1, owned by ElJefe, first asks with a Buy Hood button and then sends
			// special set to 1.
			string screen = game.Do("call HoodDetailsPopup.HidePopup", "call HoodTile#2.AttackBuyButtonPressed");
			Assert.Equal("2", game.Sent("MWarsHoodsBlocks/buy_hood").Parameters["hoods_id"]);
			Assert.Contains("hoods_owned: 1", screen);
			screen = game.Do("call HoodTile#1.AttackBuyButtonPressed");
			Assert.Contains("OKButton: Buy Hood", screen);
			game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("1", game.Sent("MWarsHoodsBlocks/buy_hood").Parameters["special"]);
			// Block 1 belongs to the player, so its action button abandons it, sending the block
			// id 11 rather than the tile index.
			game.Do("call HoodTile#1.HoodClicked", "call BlockTile#1.AttackBuyButtonPressed");
			Assert.Equal("11", game.Sent("MWarsHoodsBlocks/abandon_block").Parameters["blocks_id"]);
			Assert.Contains("titleLabel: Block 11", game.Do("call BlockTile#1.BlockClicked"));
		}
	}

	[Fact]
	public void MyHoodsBlocksAndGang()
	{
		using (var game = new TestGame()) {
			// My Hoods lists the player's hoods, and the first row is hood 3, which is abandoned
			// only after the confirm popup.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCartelWarsMap", "call MapPanel.ShowMyHoods");
			Assert.Contains("titleText: Miami / Overtown [1/5]", screen);
			game.Do("call TableViewCell_MyHoods.AbandonPressed", "call ConfirmPopup.OKClicked");
			Assert.Equal("3", game.Sent("MWarsHoodsBlocks/abandon_hood").Parameters["hoods_id"]);
			Assert.Contains("titleText: Miami / Little Havana [2/3] 4", game.Do("call MapPanel.ShowMyBlocks"));
			// The two sliders set how many hoodlums to hire, and both the cost label and the
			// confirm text must quote the same count and price.
			screen = game.Do("call MapPanel.ShowMyGang", "type TableViewCell_MyGang.mainSlider1 0.5", "type TableViewCell_MyGang.mainSlider2 0.1");
			// 150 owned at $10: 50 more at tier 2, then 100 at tier 3 ($20 and $30 each)
			Assert.Contains("costLabel: 150 Street Thugs: $4,000 / 8 Diamonds", screen);
			Assert.Contains("hire 150 Street Thugs for $4,000 / 8 Diamonds", game.Do("call TableViewCell_MyGang.BuyHooslumsPressed"));
			game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("150", game.Sent("MWarsHoodlums/buy_hoodlums").Parameters["amount"]);
		}
	}

	[Fact]
	public void AttacksLogOfAHood()
	{
		using (var game = new TestGame()) {
			// The attacks log is fetched for the hood of the first My Hoods row, and the log entry
			// is rendered as plain text.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCartelWarsMap", "call MapPanel.ShowMyHoods", "call TableViewCell_MyHoods.AttacksLogPressed");
			Assert.Equal("3", game.Sent("MWarsHoodsBlocks/get_attacks_log_unity").Parameters["hoods_id"]);
			Assert.Contains("text: ElJefe attacked your hood and lost 25 troops", screen);
		}
	}

	[Fact]
	public void TopsShowTabsAndRows()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCartelWarsTops");
			Assert.Contains("title: Troops", screen);
			Assert.Contains("subTitleText: Hoods 7", screen);
			// Tab 1 switches the ranking from hoods to troops.
			Assert.Contains("subTitleText: Troops 4,200", game.Do("call GeneralTopMenu.PressButton 1"));
		}
	}
}
