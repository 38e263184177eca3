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
		EcoLabel(store.winDiamondsBtn.gameObject, "Win free diamonds");

		BuyDiamonds buy = Add<BuyDiamonds>(panels, "BuyDiamonds");
		GameObject iapCell = Prefab<TableViewCell_IAP>("IAPCell"), packCell = Prefab<TableViewCell_BuyDiamonds>("PackCell");
		iapCell.AddComponent<UIWidget>();
		packCell.AddComponent<UIWidget>();
		Link(iapCell.GetComponent<TableViewCell_IAP>(), "iapManager", purchaser);
		EcoServerLabel(packCell, "value");
		EcoServerLabel(packCell, "diamonds");
		Table<TableView_BuyDiamonds>(EcoScrollView(buy.gameObject), iapCell, packCell);

		SpendRCPanel spend = Add<SpendRCPanel>(panels, "SpendRC");
		EcoTopMenu(spend.TopMenu);
		GameObject fixedCell = Prefab<TableViewCell_SpendRC>("SpendCell"), sliderCell = Prefab<TableViewCell_SpendRC>("SpendSliderCell");
		foreach (GameObject cell in new[] { fixedCell, sliderCell }) {
			cell.AddComponent<UIWidget>();
			Link(cell.GetComponent<TableViewCell_SpendRC>(), "spendRCPanel", spend);
		}
		GameObject spendScroll = EcoScrollView(spend.gameObject);
		Link(Table<TableView_SpendRC>(spendScroll, fixedCell, sliderCell), "scrollView", spendScroll.transform.parent.GetComponent<UIScrollView>());
	}

	/// <summary>A child UILabel showing fixed text.</summary>
	public static UILabel EcoLabel(GameObject parent, string text)
	{
		var go = new GameObject("label");
		go.transform.SetParent(parent.transform, false);
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>A child UILabel with a GeneralLabel showing the reply field key.</summary>
	public static void EcoServerLabel(GameObject parent, string key)
	{
		var go = new GameObject(key);
		go.transform.SetParent(parent.transform, false);
		go.AddComponent<UILabel>();
		go.AddComponent<GeneralLabel>().serverKey = key;
	}

	/// <summary>A UIScrollView child of the panel and, under it, the object for a table view (returned).</summary>
	static GameObject EcoScrollView(GameObject panel)
	{
		var scroll = new GameObject("ScrollView");
		scroll.transform.SetParent(panel.transform, false);
		scroll.AddComponent<UIScrollView>();
		var table = new GameObject("Table");
		table.transform.SetParent(scroll.transform, false);
		return table;
	}

	/// <summary>A GeneralTopMenu on the object (with its UIPanel and scroll view) and its three button prefabs.</summary>
	public static GeneralTopMenu EcoTopMenu(GameObject go)
	{
		go.AddComponent<UIPanel>();
		go.AddComponent<UIScrollView>();
		GeneralTopMenu menu = go.AddComponent<GeneralTopMenu>();
		Fill(menu);
		menu.leftButtonPref = EcoTopMenuButton("Left");
		menu.centerButtonPref = EcoTopMenuButton("Center");
		menu.rightButtonPref = EcoTopMenuButton("Right");
		return menu;
	}

	static GameObject EcoTopMenuButton(string name)
	{
		GameObject prefab = Prefab<GeneralTopMenuButton>(name);
		prefab.AddComponent<UIWidget>();
		prefab.AddComponent<UIButton>().onClick.Add(new EventDelegate(prefab.GetComponent<GeneralTopMenuButton>(), "ButtonClicked"));
		EcoLabel(prefab, "");
		return prefab;
	}
}
