// The storage area's objects: storage and its commodity rows, the hustler and use popups, the grow house.
using UnityEngine;

public static partial class Scene
{
	static partial void AddStorage(GameObject panels, GameObject popups)
	{
		StoragePanel storage = Add<StoragePanel>(panels, "Storage");
		// The hired-hustlers button gets a fixed label.
		Label(storage.hiredHustlersButton.gameObject, "Hired hustlers");
		// The storage rows have no reply-field labels.
		Table<TableView_StorageCommodities>(TableUnderScrollView(storage.gameObject), Cell<TableViewCell_StorageCommodity>());

		HireHustlersPopup hire = Add<HireHustlersPopup>(popups, "HireHustlersPopup");
		// Each edit passes the field's current text to TextFieldValueChanged.
		hire.hustlersNumberTextField.onChange.Add(new EventDelegate(() => hire.TextFieldValueChanged(hire.hustlersNumberTextField.value)));
		HiredHustlersListPopup hired = Add<HiredHustlersListPopup>(popups, "HiredHustlersListPopup");
		Table<TableView_HiredHustlersList>(TableUnderScrollView(hired.gameObject), Cell<TableViewCell_HiredHustlers>());
		UseCommodityPopup use = Add<UseCommodityPopup>(popups, "UseCommodityPopup");
		// The use-commodity rows show the reply's "text" field, while the trade rows show none.
		Table<TableView_UseCommodities>(TableUnderScrollView(use.gameObject), Cell<TableViewCell_UseCommodities>("text"));
		TradeCommoditiesPopup trade = Add<TradeCommoditiesPopup>(popups, "TradeCommoditiesPopup");
		Table<TableView_Commodities>(TableUnderScrollView(trade.gameObject), Cell<TableViewCell_Commodities>());

		GrowHousePanel grow = Add<GrowHousePanel>(panels, "GrowHousePanel");
		// The upgrade and start/stop buttons get labels with empty text.
		Label(grow.upgradeGrowHouseButton.gameObject, "");
		Label(grow.stopStartProductionButton.gameObject, "");
		Label(grow.abandonGrowHouseButton.gameObject, "Abandon");
		// The table view goes on a new "Table" child, and the UIScrollView goes on
		// commoditiesTable itself. Link then points the table at that scroll view.
		GameObject growTable = new GameObject("Table");
		growTable.transform.SetParent(grow.commoditiesTable.transform, false);
		grow.commoditiesTable.gameObject.AddComponent<UIScrollView>();
		Link(Table<TableView_Commodities>(growTable, Cell<TableViewCell_CommoditiesType1>()), "scrollView", grow.commoditiesTable.GetComponent<UIScrollView>());
	}
}
