// The storage area's objects: storage and its commodity rows, the hustler and use popups, the grow house.
using UnityEngine;

public static partial class Scene
{
	static partial void AddStorage(GameObject panels, GameObject popups)
	{
		StoragePanel storage = Add<StoragePanel>(panels, "Storage");
		EcoLabel(storage.hiredHustlersButton.gameObject, "Hired hustlers");
		Table<TableView_StorageCommodities>(EcoScrollView(storage.gameObject), EcoCell<TableViewCell_StorageCommodity>("StorageCommodity"));

		HireHustlersPopup hire = Add<HireHustlersPopup>(popups, "HireHustlersPopup");
		hire.hustlersNumberTextField.onChange.Add(new EventDelegate(() => hire.TextFieldValueChanged(hire.hustlersNumberTextField.value)));
		HiredHustlersListPopup hired = Add<HiredHustlersListPopup>(popups, "HiredHustlersListPopup");
		Table<TableView_HiredHustlersList>(EcoScrollView(hired.gameObject), EcoCell<TableViewCell_HiredHustlers>("HiredHustlers"));
		UseCommodityPopup use = Add<UseCommodityPopup>(popups, "UseCommodityPopup");
		Table<TableView_UseCommodities>(EcoScrollView(use.gameObject), EcoCell<TableViewCell_UseCommodities>("UseCommodity", "text"));
		TradeCommoditiesPopup trade = Add<TradeCommoditiesPopup>(popups, "TradeCommoditiesPopup");
		Table<TableView_Commodities>(EcoScrollView(trade.gameObject), EcoCell<TableViewCell_Commodities>("Commodity"));

		GrowHousePanel grow = Add<GrowHousePanel>(panels, "GrowHousePanel");
		EcoLabel(grow.upgradeGrowHouseButton.gameObject, "");
		EcoLabel(grow.stopStartProductionButton.gameObject, "");
		EcoLabel(grow.abandonGrowHouseButton.gameObject, "Abandon");
		GameObject growTable = new GameObject("Table");
		growTable.transform.SetParent(grow.commoditiesTable.transform, false);
		grow.commoditiesTable.gameObject.AddComponent<UIScrollView>();
		Link(Table<TableView_Commodities>(growTable, EcoCell<TableViewCell_CommoditiesType1>("GrowCommodity")), "scrollView", grow.commoditiesTable.GetComponent<UIScrollView>());
	}

	/// <summary>A row prefab with its UIWidget and a GeneralLabel child for each reply field.</summary>
	static GameObject EcoCell<T>(string name, params string[] serverKeys) where T : Component
	{
		GameObject cell = Prefab<T>(name);
		cell.AddComponent<UIWidget>();
		foreach (string key in serverKeys)
			EcoServerLabel(cell, key);
		return cell;
	}
}
