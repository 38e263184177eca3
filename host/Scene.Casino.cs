// The casino area in the scene: lottery, video poker, slots and the bet popup.
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds three casino panels and the bet popup.
	/// </summary>
	static partial void AddCasino(GameObject panels, GameObject popups)
	{
		CasinoLotteryPanel lottery = Add<CasinoLotteryPanel>(panels, "CasinoLottery");
		// The lottery table is a "table" child holding only a UIScrollView, and its cell prefab
		// gets a root UIWidget.
		GameObject lotteryTable = new GameObject("table");
		lotteryTable.transform.SetParent(lottery.transform, false);
		lotteryTable.AddComponent<UIScrollView>();
		GameObject lotteryCell = Prefab<TableViewCell_Lottery>("lotteryCell");
		lotteryCell.AddComponent<UIWidget>();
		Table<TableView_Lottery>(lotteryTable, lotteryCell);

		CasinoPlaceBetPopup bet = Add<CasinoPlaceBetPopup>(popups, "CasinoPlaceBetPopup");
		// titleLbl and textLbl are plain objects that receive their UILabel components here.
		bet.titleLbl.AddComponent<UILabel>();
		bet.textLbl.AddComponent<UILabel>();
		Add<UILabel>(bet.OKButton, "label");
		Add<UILabel>(bet.CancelButton, "label");
		// Moving the bet slider calls SliderMoved on the popup.
		Slides(bet.betSlider, bet, "SliderMoved");

		CasinoPokerPanel poker = Add<CasinoPokerPanel>(panels, "CasinoPoker");
		// Five cards are named from i + 1, giving "card1" through "card5".
		poker.cards = new Card[5];
		for (int i = 0; i < 5; i++)
			poker.cards[i] = Add<Card>(poker.gameObject, "card" + (i + 1));
		// Nine pay labels, "pay1" through "pay9", go under the paytable object.
		poker.paytableLbls = new UILabel[9];
		for (int i = 0; i < 9; i++)
			poker.paytableLbls[i] = Add<UILabel>(poker.paytable, "pay" + (i + 1));
		// Both the label and the sprite are moved under winLoseAlert while keeping their local
		// transforms.
		poker.winLoseLabel.transform.SetParent(poker.winLoseAlert.transform, false);
		poker.winLoseSprite.transform.SetParent(poker.winLoseAlert.transform, false);

		CasinoSlotsPanel slots = Add<CasinoSlotsPanel>(panels, "CasinoSlots");
		// each reel: symbols 1.2 sprite heights apart in a column, clipped to the one at the grid's place
		foreach (UIScrollView row in new[] { slots.pickerRow1, slots.pickerRow2, slots.pickerRow3, slots.pickerRow4 }) {
			UIGrid grid = Add<UIGrid>(row.gameObject, "grid");
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellHeight = 120;
			row.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 1958, 100, 120);
		}
		Link(slots, "slotsSprite", Prefab<UISprite>("slotsSprite"));
		// The spin and go-again buttons start inactive.
		slots.spinBtn.gameObject.SetActive(false);
		slots.goAgainBtn.gameObject.SetActive(false);
		slots.winLoseLabel.transform.SetParent(slots.winLoseAlert.transform, false);
		slots.winLoseSprite.transform.SetParent(slots.winLoseAlert.transform, false);
	}
}
