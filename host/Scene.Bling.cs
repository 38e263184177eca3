// The bling area in the scene: achievements, bling upgrades, rare bling, reputation, and the special-attribute rows.
using UnityEngine;

public static partial class Scene
{
	static partial void AddBling(GameObject panels, GameObject popups)
	{
		AchievementsPanel achievements = Add<AchievementsPanel>(panels, "Achievements");
		Table<TableView_Achievements>(new GameObject("Table").ItmUnder(achievements.gameObject),
			ItmCell<TableViewCell_Achievements>("Achievement", "name", "description"), ItmCell<TableViewCell_General>("AchievementDone", "name", "description"));

		BlingUpgradesPanel upgrades = Add<BlingUpgradesPanel>(panels, "BlingUpgrades");
		string[] kinds = { "watches", "cars", "houses", "businesses" };
		upgrades.blingUpgradeGroupList = new BlingUpgradesPanel.BlingUpgradeGroupAttributes[kinds.Length];
		for (int i = 0; i < kinds.Length; i++) {
			BlingUpgradesGroup group = Add<BlingUpgradesGroup>(upgrades.gameObject, kinds[i]);
			BlgSubgroup<BlingUpgradesSubGroupCurrent>(group.currentSubgroup);
			BlgSubgroup<BlingUpgradesSubGroupNext>(group.nextSubgroup);
			upgrades.blingUpgradeGroupList[i] = new BlingUpgradesPanel.BlingUpgradeGroupAttributes { blingUpgradeGroup = group.gameObject, serverKey = kinds[i], blingUpgratesType = (BlingUpgratesType)i };
		}

		RareBlingPanel rare = Add<RareBlingPanel>(panels, "RareBling");
		Table<TableView_RareBling>(new GameObject("Table").ItmUnder(rare.gameObject), ItmCell<TableViewCell_RareBling>("RareBling", "name"));

		ReputationPanel reputation = Add<ReputationPanel>(panels, "Reputation");
		reputation.repStatusGrayBkSprite.width = 200;
		ItmLabel(reputation.gameObject, "rank_name");
		GameObject item = ItmCell<TableViewCell_ReputationItems>("RepItem");
		item.GetComponent<TableViewCell_ReputationItems>().itemNameLabel.gameObject.AddComponent<GeneralLabel>().serverKey = "name";
		Table<TableView_Reputation>(new GameObject("Table").ItmUnder(reputation.gameObject), item, ItmCell<TableViewCell_ReputationHeader>("RepHeader", "text"));
	}

	static void BlgSubgroup<T>(GameObject go) where T : BlingUpgradesSubGroupBase
	{
		Fill(go.AddComponent<T>());
		ItmLabel(go, "name");
		ItmLabel(go, "price");
	}

	/// <summary>The special-attribute rows of a profile panel, on its specialAttributesTable object.</summary>
	public static TableView_SpecialAttributes SpecialAttributesTable(GameObject go)
	{
		return Table<TableView_SpecialAttributes>(go, ItmCell<TableViewCell_SpecialAttributes>("SpecialAttribute", "name"));
	}
}
