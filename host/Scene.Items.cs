// The items area in the scene: inventory, the equipment shop, and the item popups.
using UnityEngine;

public static partial class Scene
{
	static partial void AddItems(GameObject panels, GameObject popups)
	{
		InventoryPanel inventory = Add<InventoryPanel>(panels, "Inventory");
		ItmTopMenu(inventory.topMenu);
		inventory.tableGO.AddComponent<UIPanel>();
		inventory.noDataFoundLabelGO.AddComponent<UILabel>().text = "No items found.";
		Table<TableView_Inventory>(new GameObject("Table").ItmUnder(inventory.tableGO),
			ItmCell<TableViewCell_InventoryType1>("InventoryType1", "name"), ItmCell<TableViewCell_InventoryType2>("InventoryType2", "name"), ItmCell<TableViewCell_InventoryType3>("InventoryType3", "name"));

		TheEquipmentPanel equipment = Add<TheEquipmentPanel>(panels, "TheEquipment");
		ItmTopMenu(equipment.TopMenu);
		GameObject scroll = new GameObject("ScrollView").ItmUnder(equipment.gameObject);
		scroll.AddComponent<UIScrollView>();
		Table<TableView_Equipment>(new GameObject("Table").ItmUnder(scroll), ItmCell<TableViewCell_Item>("Item"), ItmCell<TableViewCell_ItemSlider>("ItemSlider"));

		Add<ItemDescriptionType1Popup>(popups, "ItemDescriptionType1Popup");
		Add<BuyItemsType1Popup>(popups, "BuyItemsType1Popup");
		Add<BuyAndEquipItemsType1Popup>(popups, "BuyAndEquipItemsType1Popup");
		Add<EquipItemsType1Popup>(popups, "EquipItemsType1Popup");
		Add<GoToMarketplaceType1Popup>(popups, "GoToMarketplaceType1Popup");
		SellType1Popup sell = Add<SellType1Popup>(popups, "SellType1Popup");
		foreach (UIInput input in new[] { sell.quantityTextField, sell.valuePerItemTextField })
			input.onChange.Add(new EventDelegate(() => sell.TextFieldValueChanged(sell.quantityTextField.value, sell.valuePerItemTextField.value)));
		TitleWithSimpleTablePopup choose = Add<TitleWithSimpleTablePopup>(popups, "TitleWithSimpleTablePopup");
		Table<TableView_TitleWithSimpleTable>(new GameObject("Table").ItmUnder(choose.gameObject), ItmCell<TableViewCell_TitleWithSimpleTable>("Option", "text"));
	}

	static GameObject ItmUnder(this GameObject go, GameObject parent)
	{
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>A row prefab (with its UIWidget) whose direct-child GeneralLabels show these reply fields.</summary>
	static GameObject ItmCell<T>(string name, params string[] serverKeys) where T : Component
	{
		GameObject cell = Prefab<T>(name);
		cell.AddComponent<UIWidget>();
		foreach (string key in serverKeys)
			ItmLabel(cell, key);
		return cell;
	}

	/// <summary>A UILabel child that shows the reply field of that name (GeneralLabel).</summary>
	static UILabel ItmLabel(GameObject parent, string serverKey)
	{
		Add<GeneralLabel>(parent, serverKey).serverKey = serverKey;
		return parent.transform.Find(serverKey).gameObject.AddComponent<UILabel>();
	}

	/// <summary>A GeneralTopMenu on the object, its buttons cloned from prefabs whose label shows the entry's title.</summary>
	static GeneralTopMenu ItmTopMenu(GameObject go)
	{
		go.AddComponent<UIPanel>();
		go.AddComponent<UIScrollView>();
		GeneralTopMenu menu = go.AddComponent<GeneralTopMenu>();
		Fill(menu);
		menu.leftButtonPref = ItmMenuButton("left");
		menu.centerButtonPref = ItmMenuButton("center");
		menu.rightButtonPref = ItmMenuButton("right");
		return menu;
	}

	static GameObject ItmMenuButton(string name)
	{
		GameObject button = Prefab<GeneralTopMenuButton>(name);
		button.AddComponent<UIWidget>();
		button.AddComponent<UIButton>().onClick.Add(new EventDelegate(button.GetComponent<GeneralTopMenuButton>(), "ButtonClicked"));
		Add<UILabel>(button, "title");
		return button;
	}
}
