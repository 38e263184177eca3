// The marketplace area's objects: the commodities marketplace with its filter, and the weapons market.
using UnityEngine;

public static partial class Scene
{
	static partial void AddMarketplace(GameObject panels, GameObject popups)
	{
		// Add makes a child of the panels parent and lets Fill create every empty GameObject and
		// widget field as a child of the new panel, so noDataFoundLabel and the table objects
		// exist before the next lines use them.
		CommoditiesMarketplace market = Add<CommoditiesMarketplace>(panels, "CommoditiesMarketplace");
		market.noDataFoundLabel.AddComponent<UILabel>().text = "No offers found.";
		// Fill puts each field's object directly under the panel, so this moves the table into the
		// main view group; passing false keeps its local position rather than its world position.
		market.availableCommoditiesTable.transform.SetParent(market.commoditiesMainViewGroup.transform, false);
		// The cell shows four reply fields, with Buy and Cancel labels. Link sets the table's
		// scrollView field by reflection from the first UIScrollView under the table object,
		// counting inactive ones.
		Link(Table<TableView_CommoditiesMarketplace>(TableUnderScrollView(market.availableCommoditiesTable), OfferCell<TableViewCell_CommoditiesMarketplace>("commodity_name", "quantity", "unit_price", "owner_name")),
			"scrollView", market.availableCommoditiesTable.GetComponentInChildren<UIScrollView>(true));

		// the filter view: owner name, the commodity checklist, and the order (field, then direction)
		CommoditiesMarketplaceFilter filter = market.commoditiesFilterGroup.AddComponent<CommoditiesMarketplaceFilter>();
		// AddComponent does not run Fill the way Add does, so this call creates the filter's empty
		// GameObject and widget fields as children of the filter group.
		Fill(filter);
		filter.parentReference = market.gameObject;
		GameObject filterCell = Cell<TableViewCell_CommoditiesMarketplaceFilter>("text");
		GameObject filterTable = TableUnderScrollView(filter.gameObject);
		filter.commoditiesMarketplaceFilterTableScript = Table<TableView_CommoditiesMarketplaceFilter>(filterTable, filterCell);
		// The table's scroll view is read from the parent of the object that TableUnderScrollView
		// returned.
		Link(filter.commoditiesMarketplaceFilterTableScript, "scrollView", filterTable.transform.parent.GetComponent<UIScrollView>());
		// Two exclusive pairs: the order field (unit_price or quantity) and the direction (ASC or
		// DESC). Each toggle is a named child of the filter object.
		filter.oppositeCheckboxGroupObjects = new[] {
			new CommoditiesMarketplaceFilter.OppositeCheckboxGroupObjects { leftCheckboxGO = Add<UIToggle>(filter.gameObject, "byPrice"), leftCheckboxValue = "unit_price", rightCheckboxGO = Add<UIToggle>(filter.gameObject, "byQuantity"), rightCheckboxValue = "quantity" },
			new CommoditiesMarketplaceFilter.OppositeCheckboxGroupObjects { leftCheckboxGO = Add<UIToggle>(filter.gameObject, "ascending"), leftCheckboxValue = "ASC", rightCheckboxGO = Add<UIToggle>(filter.gameObject, "descending"), rightCheckboxValue = "DESC" },
		};
		// All four toggles call CheckboxSelected on the filter and pass the toggle itself, so the
		// filter can tell which side of which pair changed.
		foreach (var pair in filter.oppositeCheckboxGroupObjects)
			Ticks(filter, "CheckboxSelected", pair.leftCheckboxGO, pair.rightCheckboxGO);

		WeaponsMarketplace weapons = Add<WeaponsMarketplace>(panels, "WeaponsMarket");
		weapons.noDataFoundLabel.AddComponent<UILabel>().text = "No weapons found.";
		// Unlike the commodities table, this table stays where Fill put it. Its rows show the item
		// name, price and owner name.
		Link(Table<TableView_WeaponsMarket>(TableUnderScrollView(weapons.availableWeaponsTable), OfferCell<TableViewCell_WeaponsMarket>("item_name", "price", "owner_name")),
			"scrollView", weapons.availableWeaponsTable.GetComponentInChildren<UIScrollView>(true));
	}

	/// <summary>An offer row: reply fields shown by GeneralLabels, its Buy and Cancel buttons labelled.</summary>
	static GameObject OfferCell<T>(params string[] serverKeys) where T : Component
	{
		GameObject cell = Cell<T>(serverKeys);
		// T must have fields named buyButton and cancelButton that hold UIButtons, already created
		// by Fill in Cell. A missing field makes GetField return null and throws, and a field of
		// another type fails the cast.
		foreach (string button in new[] { "buyButton", "cancelButton" })
			Label(((UIButton)typeof(T).GetField(button).GetValue(cell.GetComponent<T>())).gameObject, button == "buyButton" ? "Buy" : "Cancel");
		return cell;
	}
}
