// The profiles area in the scene: my profile, another player's profile, their hoods/blocks and bling, and the fight
// result and full avatar popups.
using UnityEngine;

public static partial class Scene
{
	static partial void AddProfiles(GameObject panels, GameObject popups)
	{
		MyProfilePanel me = Add<MyProfilePanel>(panels, "MyProfile");
		// Link writes the accoladesPanel field by reflection, so it works even when that field is
		// non-public. The panel is a filled child of the profile.
		Link(me, "accoladesPanel", Add<AccoladesPanel>(me.gameObject, "accoladesPanel"));
		SpecialAttributesTable(me.specialAttributesTable);
		me.noSpecialAttributesLabel.text = "No special attributes.";
		me.noMottoWidget.AddComponent<UILabel>().text = "No status set.";
		// The nickname and level labels are children of the panel and show those reply fields.
		ServerLabel(me.gameObject, "nickname");
		ServerLabel(me.gameObject, "level");

		OtherPlayerProfilePanel other = Add<OtherPlayerProfilePanel>(panels, "OtherPlayerProfile");
		Link(other, "accoladesPanel", Add<AccoladesPanel>(other.gameObject, "accoladesPanel"));
		SpecialAttributesTable(other.specialAttributesTable);
		other.noSpecialAttributesLabel.text = "No special attributes.";
		other.noMottoWidget.AddComponent<UILabel>().text = "No status set.";
		ServerLabel(other.gameObject, "nickname");
		ServerLabel(other.gameObject, "level");
		// The crew and cartel names are shown by labels that are children of their buttons.
		ServerLabel(other.goToCrewDetailsButtonGO, "crew_name");
		ServerLabel(other.goToCartelDetailsButtonGO, "cartel_name");
		// The blocks and mentor buttons each get a child label named "label", with no text set
		// here.
		Add<UILabel>(other.blocksButton.gameObject, "label");
		Add<UILabel>(other.addMentorButton.gameObject, "label");

		HoodsBlocks hoods = Add<HoodsBlocks>(panels, "HoodsBlocks");
		TopMenu(hoods.topMenu);
		hoods.noDataFoundLabelGO.AddComponent<UILabel>().text = "No hoods or blocks.";
		GameObject hoodsTable = ScrollTableObject(hoods.gameObject);
		// The table sits on the object from ScrollTableObject and takes its scroll view from that
		// same object. Its rows come from a HoodBlockCell prefab.
		Link(Table<GeneralTableWithArray>(hoodsTable, WidgetCell(Prefab<TableViewCell_HoodsBlocks>("HoodBlockCell"))), "scrollView", hoodsTable.GetComponent<UIScrollView>());

		OtherPlayerBlings blings = Add<OtherPlayerBlings>(panels, "OtherPlayerBlings");
		SlotGroups(blings, "groupsList", null, 4);

		FightResultPopup fight = Add<FightResultPopup>(popups, "FightResultPopup");
		// The search includes inactive labels. A label whose name starts with "dead" moves under
		// deadObjectsWidget, one starting with "wonLost" moves under wonLostObjectsWidget, and any
		// other label stays where it is.
		foreach (UILabel label in fight.GetComponentsInChildren<UILabel>(true))
			if (label.name.StartsWith("dead") || label.name.StartsWith("wonLost"))
				label.transform.SetParent((label.name.StartsWith("dead") ? fight.deadObjectsWidget : fight.wonLostObjectsWidget).transform, false);
		Add<FullAvatarPopup>(popups, "FullAvatarPopup");
	}
}
