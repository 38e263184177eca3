// The cartel wars area in the scene: the map (hoods, blocks, my hoods, my blocks, my gang), the details popup,
// the attacks log and the tops.
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds the map with its three child panels, the hood details popup, the attacks log and the
	/// tops panel.
	/// </summary>
	static partial void AddCartelWars(GameObject panels, GameObject popups)
	{
		MapPanel map = Add<MapPanel>(panels, "CartelWarsMap");
		// Each label object is named after its key and reads that same key; for example, the
		// object "hoods_owned" shows the value under "hoods_owned".
		foreach (string key in new[] { "hoods_owned", "blocks_owned", "hoodlums", "total_bonus" })
			Add<UILabel>(map.gameObject, key).gameObject.AddComponent<GeneralLabel>().serverKey = key;
		GameObject hoodTile = Prefab<HoodTile>("HoodTile");
		// Each tile prefab's attack or buy button gets a child label, and the prefab is then
		// linked into the map's matching prefab field.
		Add<UILabel>(hoodTile.GetComponent<HoodTile>().attackBuyButton.gameObject, "label");
		Link(map, "hoodTilePrefab", hoodTile);
		GameObject blockTile = Prefab<BlockTile>("BlockTile");
		Add<UILabel>(blockTile.GetComponent<BlockTile>().attackBuyButton.gameObject, "label");
		Link(map, "blockTilePrefab", blockTile);

		// MyHoods, MyBlocks and MyGang are children of the map, not of panels, and each is linked
		// into a map field.
		MyHoodsPanel myHoods = Add<MyHoodsPanel>(map.gameObject, "MyHoods");
		Link(map, "myHoodsPanel", myHoods);
		GameObject hoodRow = Cell<TableViewCell_MyHoods>();
		// Every row prefab holds a reference back to the panel that owns its table.
		hoodRow.GetComponent<TableViewCell_MyHoods>().myHoodsPanel = myHoods;
		ScrollTable<TableView_MyHoods>(myHoods.gameObject, hoodRow);

		MyBlocksPanel myBlocks = Add<MyBlocksPanel>(map.gameObject, "MyBlocks");
		Link(map, "myBlocksPanel", myBlocks);
		GameObject blockRow = Cell<TableViewCell_MyBlocks>();
		blockRow.GetComponent<TableViewCell_MyBlocks>().myBlocksPanel = myBlocks;
		ScrollTable<TableView_MyBlocks>(myBlocks.gameObject, blockRow);

		MyGang myGang = Add<MyGang>(map.gameObject, "MyGang");
		Link(map, "myGang", myGang);
		// MyGang gets its UIScrollView on its own object, and its table is built on that same
		// object with Table rather than ScrollTable.
		myGang.gameObject.AddComponent<UIScrollView>();
		GameObject gangRow = Cell<TableViewCell_MyGang>();
		TableViewCell_MyGang gang = gangRow.GetComponent<TableViewCell_MyGang>();
		gang.myGangPanel = myGang;
		// The two sliders call separate methods, SliderMoved1 and SliderMoved2, on the same cell.
		Slides(gang.mainSlider1, gang, "SliderMoved1");
		Slides(gang.mainSlider2, gang, "SliderMoved2");
		Table<TableView_MyGang>(myGang.gameObject, gangRow);

		HoodDetailsPopup details = Add<HoodDetailsPopup>(popups, "HoodDetailsPopup");
		// The popup's four value labels sit under valuesGroup, each keyed by its own name.
		foreach (string key in new[] { "cash_bonus", "nickname", "resistance", "hoodlums" })
			Add<UILabel>(details.valuesGroup, key).gameObject.AddComponent<GeneralLabel>().serverKey = key;

		AttacksLogPanel log = Add<AttacksLogPanel>(panels, "CartelWarsAttacksLog");
		// Log rows show a text and a date through the general array table.
		ScrollTable<GeneralTableWithArray>(log.gameObject, Cell<TableViewCell_AttacksLog>("text", "date"));

		CartelWars_Tops tops = Add<CartelWars_Tops>(panels, "CartelWarsTops");
		TopMenu(tops.TopMenu);
		// The tops list takes its row prefab from TopRow.
		ScrollTable<TableView_People>(tops.gameObject, TopRow<TableViewCell_Top>());
	}
}
