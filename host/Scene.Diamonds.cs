// The diamonds area's objects: the store view, buying and spending diamonds, and the Purchaser on the GameManager.
using UnityEngine;

public static partial class Scene
{
	static partial void AddDiamonds(GameObject panels, GameObject popups)
	{
		// the store, on the GameManager object; the packs it knows
		Purchaser purchaser = panels.transform.root.GetComponentInChildren<GameManager>(true).gameObject.AddComponent<Purchaser>();
		purchaser.productIDs = new[] { "diamonds_100" };

		HomeViewPanel_DiamondsBroker store = Add<HomeViewPanel_DiamondsBroker>(panels, "HomeView_Store");
		Label(store.winDiamondsBtn.gameObject, "Win free diamonds");

		BuyDiamonds buy = Add<BuyDiamonds>(panels, "BuyDiamonds");
		GameObject iapCell = Prefab<TableViewCell_IAP>("IAPCell"), packCell = Prefab<TableViewCell_BuyDiamonds>("PackCell");
		iapCell.AddComponent<UIWidget>();
		packCell.AddComponent<UIWidget>();
		Link(iapCell.GetComponent<TableViewCell_IAP>(), "iapManager", purchaser);
		ServerLabel(packCell, "value");
		ServerLabel(packCell, "diamonds");
		Table<TableView_BuyDiamonds>(TableUnderScrollView(buy.gameObject), iapCell, packCell);

		SpendRCPanel spend = Add<SpendRCPanel>(panels, "SpendRC");
		TopMenu(spend.TopMenu);
		GameObject fixedCell = Prefab<TableViewCell_SpendRC>("SpendCell"), sliderCell = Prefab<TableViewCell_SpendRC>("SpendSliderCell");
		foreach (GameObject cell in new[] { fixedCell, sliderCell }) {
			cell.AddComponent<UIWidget>();
			Link(cell.GetComponent<TableViewCell_SpendRC>(), "spendRCPanel", spend);
		}
		TableViewCell_SpendRC spendSlider = sliderCell.GetComponent<TableViewCell_SpendRC>();
		Slides(spendSlider.mainSlider, spendSlider, "SliderMoved");
		GameObject spendScroll = TableUnderScrollView(spend.gameObject);
		Link(Table<TableView_SpendRC>(spendScroll, fixedCell, sliderCell), "scrollView", spendScroll.transform.parent.GetComponent<UIScrollView>());
	}

	/// <summary>A UIScrollView child of the panel and, under it, the object for a table view (returned).</summary>
	static GameObject TableUnderScrollView(GameObject panel)
	{
		var scroll = new GameObject("ScrollView");
		scroll.transform.SetParent(panel.transform, false);
		scroll.AddComponent<UIScrollView>();
		var table = new GameObject("Table");
		table.transform.SetParent(scroll.transform, false);
		return table;
	}
}
