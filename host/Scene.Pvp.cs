// The pvp area in the scene: the competition with its fights log, the hall of fame, the pvp equipment and
// the weapon configurations list and editor.
using UnityEngine;

public static partial class Scene
{
	static partial void AddPvp(GameObject panels, GameObject popups)
	{
		PVP_Competition_Panel competition = Add<PVP_Competition_Panel>(panels, "PVPCompetition");
		// The four reply fields are each shown by a label under the competition panel.
		foreach (string key in new[] { "title", "prize", "total_points", "group_name" })
			ServerLabel(competition.gameObject, key);
		// Each timer label moves into the view for its stage: not joined, joined but not started,
		// started, and ended.
		competition.competitionTimerLabel.transform.SetParent(competition.PVPNotJoined.transform, false);
		competition.competitionTimerUserInLabel.transform.SetParent(competition.PVPNotStarted.transform, false);
		competition.competitionTimerStartedLabel.transform.SetParent(competition.PVPStarted.transform, false);
		competition.competitionTimerEndedLabel.transform.SetParent(competition.PVPEnded.transform, false);
		// Cell runs on each pass of the loop, so the started, ended and players views each get
		// their own group-title and player prefabs.
		foreach (GameObject view in new[] { competition.PVPStarted, competition.PVPEnded, competition.PVPPlayers })
			ScrollTable<TableView_PVPPeople>(view, Cell<TableViewCell_PVPGroupTitle>(), Cell<TableViewCell_PVPPlayer>());

		PVPAttacksLogPopup fights = Add<PVPAttacksLogPopup>(popups, "PVPAttacksLogPopup");
		fights.emptyLabel.text = "No fights yet";
		// The fights log is a GeneralTableWithArray, so ScrollTable gives it its own UIScrollView.
		ScrollTable<GeneralTableWithArray>(fights.gameObject, Cell<TableViewCell_PVPAttacksLog>());

		PVP_Hall_Of_Fame_Panel fame = Add<PVP_Hall_Of_Fame_Panel>(panels, "PVPHallOfFame");
		fame.noCompetitionsLabel.text = "No competitions yet";
		ScrollTable<TableView_PVPPeople>(fame.gameObject, Cell<TableViewCell_PVPGroupTitle>(), Cell<TableViewCell_PVPPlayer>());

		PVP_Configuration equipment = Add<PVP_Configuration>(panels, "PVPConfiguration");
		TopMenu(equipment.topMenu);
		// The equipment table object gets a UIPanel. The table view itself sits on a new "Table"
		// child of that object.
		equipment.tableGO.AddComponent<UIPanel>();
		equipment.noDataFoundLabelGO.AddComponent<UILabel>().text = "No items found.";
		// The three inventory row types each show the item's "name".
		Table<TableView_Inventory>(Child(equipment.tableGO, "Table"),
			Cell<TableViewCell_InventoryType1>("name"), Cell<TableViewCell_InventoryType2>("name"), Cell<TableViewCell_InventoryType3>("name"));

		WeaponsConfigurationListPanel configs = Add<WeaponsConfigurationListPanel>(panels, "WeaponsConfigurationList");
		configs.noDataFoundLabelGO.AddComponent<UILabel>().text = "No configurations.";
		GameObject configRow = Cell<TableViewCell_WConfigurationList>("name");
		// The prefab's active label text is fixed as "Active". The rows show the configuration's
		// "name".
		configRow.GetComponent<TableViewCell_WConfigurationList>().activeConfigurationLabel.text = "Active";
		ScrollTable<TableView_WConfigurationList>(configs.tableGO, configRow);

		WeaponsConfigurationEditPanel edit = Add<WeaponsConfigurationEditPanel>(panels, "WeaponsConfigurationEdit");
		TopMenu(edit.topMenu);
		ServerLabel(edit.gameObject, "name");
		// The weapons, protection-items and jail-weapons tables are each built the same way, each
		// with its own UIPanel and its own row prefab.
		foreach (GameObject go in new[] { edit.weaponsTableObj, edit.protectionItemsTableObj, edit.jailWeaponsTableObj }) {
			go.AddComponent<UIPanel>();
			GameObject editRow = Cell<TableViewCell_WConfigurationEdit>("name");
			TableViewCell_WConfigurationEdit editCell = editRow.GetComponent<TableViewCell_WConfigurationEdit>();
			// Moving a row's slider calls SliderMoved on that row with the slider's value.
			Slides(editCell.itemsNumberSlider, editCell, "SliderMoved");
			TableView_WConfigurationEdit table = Table<TableView_WConfigurationEdit>(go, editRow);
			// The scroll view is put on the table's own object and assigned directly.
			table.scrollView = go.AddComponent<UIScrollView>();
		}
	}
}
