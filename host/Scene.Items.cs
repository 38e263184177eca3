// The items area in the scene: inventory, the equipment shop, and the item popups.
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds inventory, the equipment shop, six item popups and the pick-one popup.
	/// </summary>
	static partial void AddItems(GameObject panels, GameObject popups)
	{
		InventoryPanel inventory = Add<InventoryPanel>(panels, "Inventory");
		TopMenu(inventory.topMenu);
		// The UIPanel goes on tableGO itself, while the table view sits on its "Table" child with
		// three row types.
		inventory.tableGO.AddComponent<UIPanel>();
		inventory.noDataFoundLabelGO.AddComponent<UILabel>().text = "No items found.";
		Table<TableView_Inventory>(Child(inventory.tableGO, "Table"),
			Cell<TableViewCell_InventoryType1>("name"), Cell<TableViewCell_InventoryType2>("name"), Cell<TableViewCell_InventoryType3>("name"));

		TheEquipmentPanel equipment = Add<TheEquipmentPanel>(panels, "TheEquipment");
		TopMenu(equipment.TopMenu);
		// The equipment table sits on "Table" under a "ScrollView" child that carries the
		// UIScrollView.
		GameObject scroll = Child(equipment.gameObject, "ScrollView");
		scroll.AddComponent<UIScrollView>();
		GameObject sliderRow = Cell<TableViewCell_ItemSlider>();
		TableViewCell_ItemSlider sliderCell = sliderRow.GetComponent<TableViewCell_ItemSlider>();
		// Moving the row slider calls SliderMoved on the slider cell.
		Slides(sliderCell.mainSlider, sliderCell, "SliderMoved");
		Table<TableView_Equipment>(Child(scroll, "Table"), Cell<TableViewCell_Item>(), sliderRow);

		Add<ItemDescriptionType1Popup>(popups, "ItemDescriptionType1Popup");
		Add<BuyItemsType1Popup>(popups, "BuyItemsType1Popup");
		Add<BuyAndEquipItemsType1Popup>(popups, "BuyAndEquipItemsType1Popup");
		Add<EquipItemsType1Popup>(popups, "EquipItemsType1Popup");
		Add<GoToMarketplaceType1Popup>(popups, "GoToMarketplaceType1Popup");
		SellType1Popup sell = Add<SellType1Popup>(popups, "SellType1Popup");
		foreach (UIInput input in new[] { sell.quantityTextField, sell.valuePerItemTextField })
			input.onChange.Add(new EventDelegate(() => sell.TextFieldValueChanged(sell.quantityTextField.value, sell.valuePerItemTextField.value)));
		TitleWithSimpleTablePopup choose = Add<TitleWithSimpleTablePopup>(popups, "TitleWithSimpleTablePopup");
		// The pick-one popup's rows show a single keyed text.
		Table<TableView_TitleWithSimpleTable>(Child(choose.gameObject, "Table"), Cell<TableViewCell_TitleWithSimpleTable>("text"));
	}
}
