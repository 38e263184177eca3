// The bling area in the scene: achievements, bling upgrades, rare bling, reputation, and the special-attribute rows.
using UnityEngine;

public static partial class Scene
{
	static partial void AddBling(GameObject panels, GameObject popups)
	{
		AchievementsPanel achievements = Add<AchievementsPanel>(panels, "Achievements");
		Table<TableView_Achievements>(Child(achievements.gameObject, "Table"),
			Cell<TableViewCell_Achievements>("name", "description"), Cell<TableViewCell_General>("name", "description"));

		BlingUpgradesPanel upgrades = Add<BlingUpgradesPanel>(panels, "BlingUpgrades");
		string[] kinds = { "watches", "cars", "houses", "businesses" };
		// The array is sized from kinds, so each kind gets one slot, and index i sets both
		// serverKey and the cast (BlingUpgratesType)i; for example, "houses" at index 2 gets enum
		// value 2, so reordering kinds changes that pairing.
		upgrades.blingUpgradeGroupList = new BlingUpgradesPanel.BlingUpgradeGroupAttributes[kinds.Length];
		for (int i = 0; i < kinds.Length; i++) {
			BlingUpgradesGroup group = Add<BlingUpgradesGroup>(upgrades.gameObject, kinds[i]);
			// Each group gets a current and a next subgroup, and BlingSubgroup gives each one its
			// own name and price labels.
			BlingSubgroup<BlingUpgradesSubGroupCurrent>(group.currentSubgroup);
			BlingSubgroup<BlingUpgradesSubGroupNext>(group.nextSubgroup);
			upgrades.blingUpgradeGroupList[i] = new BlingUpgradesPanel.BlingUpgradeGroupAttributes { blingUpgradeGroup = group.gameObject, serverKey = kinds[i], blingUpgratesType = (BlingUpgratesType)i };
		}

		RareBlingPanel rare = Add<RareBlingPanel>(panels, "RareBling");
		Table<TableView_RareBling>(Child(rare.gameObject, "Table"), Cell<TableViewCell_RareBling>("name"));

		ReputationPanel reputation = Add<ReputationPanel>(panels, "Reputation");
		reputation.repStatusGrayBkSprite.width = 200;
		ServerLabel(reputation.gameObject, "rank_name");
		GameObject item = Cell<TableViewCell_ReputationItems>();
		// The key is set directly on the object of the cell's itemNameLabel field.
		item.GetComponent<TableViewCell_ReputationItems>().itemNameLabel.gameObject.AddComponent<GeneralLabel>().serverKey = "name";
		Table<TableView_Reputation>(Child(reputation.gameObject, "Table"), item, Cell<TableViewCell_ReputationHeader>("text"));
	}

	/// <summary>
	/// T is added to the given object and passed to Fill, and then both keyed labels are placed on
	/// that same object.
	/// </summary>
	static void BlingSubgroup<T>(GameObject go) where T : BlingUpgradesSubGroupBase
	{
		Fill(go.AddComponent<T>());
		ServerLabel(go, "name");
		ServerLabel(go, "price");
	}

	/// <summary>The special-attribute rows of a profile panel, on its specialAttributesTable object.</summary>
	public static TableView_SpecialAttributes SpecialAttributesTable(GameObject go)
	{
		// Table returns the T it sets up, so callers get the table view component and not the
		// object it sits on.
		return Table<TableView_SpecialAttributes>(go, Cell<TableViewCell_SpecialAttributes>("name"));
	}
}
