// The people area in the scene: all-time and weekly tops, friends and foes, blocked and mentored users, and The World.
using UnityEngine;

public static partial class Scene
{
	static partial void AddPeople(GameObject panels, GameObject popups)
	{
		People_AllTimeTops_Panel allTime = Add<People_AllTimeTops_Panel>(panels, "AllTimeTops");
		TopMenu(allTime.TopMenu);
		// All-time and weekly tops use the same row type, but each gets its own prefab, with
		// BUSTED as the busted text.
		ScrollTable<TableView_People>(allTime.gameObject, TopRow<TableViewCell_Top>());

		People_WeeklyTops_Panel weekly = Add<People_WeeklyTops_Panel>(panels, "WeeklyTops");
		TopMenu(weekly.TopMenu);
		ScrollTable<TableView_People>(weekly.gameObject, TopRow<TableViewCell_Top>());

		// friends and foes: the jail filter sits in its menu; a row's checkbox adds or removes its id
		People_FriendsFoes_Panel friends = Add<People_FriendsFoes_Panel>(panels, "FriendsFoes");
		TopMenu(friends.TopMenu);
		// The friends panel has two menus, its main top menu and its pages menu, and each is built
		// separately.
		TopMenu(friends.pagesScrolableMenu);
		// Fill created both jail checkboxes directly under the panel. Both are moved into the jail
		// menu, keeping their local positions.
		friends.inJailCheckBox.transform.SetParent(friends.InJailMenu.transform, false);
		friends.outOfJailCheckBox.transform.SetParent(friends.InJailMenu.transform, false);
		// Each lambda reads the toggle's value when it changes, so the panel receives the new
		// ticked state.
		friends.inJailCheckBox.onChange.Add(new EventDelegate(() => friends.InjailCheckBoxChanged(friends.inJailCheckBox.value)));
		friends.outOfJailCheckBox.onChange.Add(new EventDelegate(() => friends.OutOfJailCheckBoxChanged(friends.outOfJailCheckBox.value)));
		friends.noDataLabel.text = "No players";
		GameObject friendCell = TopRow<TableViewCell_FriendsFoes>();
		TableViewCell_FriendsFoes friendRow = friendCell.GetComponent<TableViewCell_FriendsFoes>();
		// The prefab points at the scene panel. When Unity clones the prefab, that outside
		// reference is copied as it stands, so every row reports to the same panel.
		friendRow.parentPanel = friends;
		// A tap on a row's checkbox calls CheckBoxClicked on that row, with no arguments.
		friendRow.checkBox.onChange.Add(new EventDelegate(friendRow, "CheckBoxClicked"));
		// ScrollTable returns the table component. Its Transform is stored by reflection in the
		// panel's friendsAndFoesTable field, so that field must accept a Transform.
		Link(friends, "friendsAndFoesTable", ScrollTable<TableView_People>(friends.gameObject, friendCell).transform);

		People_BlockedUsers_Panel blocked = Add<People_BlockedUsers_Panel>(panels, "BlockedUsers");
		blocked.noDataLabel.text = "No blocked users";
		GameObject blockedCell = TopRow<TableViewCell_BlockedUsers>();
		// Blocked rows keep a reference to their panel, just as friends rows do.
		blockedCell.GetComponent<TableViewCell_BlockedUsers>().parentPanel = blocked;
		ScrollTable<TableView_People>(blocked.gameObject, blockedCell);

		People_UsersMentored_Panel mentored = Add<People_UsersMentored_Panel>(panels, "UsersMentored");
		mentored.noDataLabel.text = "No users mentored";
		ScrollTable<TableView_People>(mentored.gameObject, TopRow<TableViewCell_Top>());

		// The World: its subpanels are chosen by its top menu, the filter by a button
		TheWorldPanel world = Add<TheWorldPanel>(panels, "TheWorld");
		TopMenu(world.topMenu);
		// On attaches the players component to the object Fill already made for playersPanel,
		// instead of making a new child; the crews, cartels and filter subpanels are set up the
		// same way.
		TheWorldPanelPlayers players = On<TheWorldPanelPlayers>(world.playersPanel);
		GameObject playerCell = Cell<TableViewCell_TheWorldPlayers>("nickname");
		// Each player row carries its own AccoladesPanel child, filled by Add.
		playerCell.GetComponent<TableViewCell_TheWorldPlayers>().accoladesPanel = Add<AccoladesPanel>(playerCell, "accoladesPanel");
		ScrollTable<TableView_TheWorldPlayers>(players.gameObject, playerCell);
		TheWorldPanelCrews crews = On<TheWorldPanelCrews>(world.crewsPanel);
		Add<UILabel>(crews.crewSearchButton.gameObject, "label").text = "Show All";
		// Each edit passes the field's current text to CrewSearchTextFieldChanged.
		crews.crewSearchTextField.onChange.Add(new EventDelegate(() => crews.CrewSearchTextFieldChanged(crews.crewSearchTextField.value)));
		ScrollTable<TableView_TheWorldCrews>(crews.gameObject, Cell<TableViewCell_TheWorldCrews>("name", "members"));
		TheWorldPanelCartels cartels = On<TheWorldPanelCartels>(world.cartelsPanel);
		ScrollTable<TableView_TheWorldCartels>(cartels.gameObject, Cell<TableViewCell_TheWorldCartels>("name", "crews"));
		TheWorldPanelPlayersFilter filter = On<TheWorldPanelPlayersFilter>(world.playersFilterPanel);
		filter.parentReference = world.gameObject;
		// Two exclusive pairs keyed "online" and "in_jail", each choosing "1" or "2". The filter
		// points back to the world panel.
		filter.oppositeCheckboxGroupObjects = new[] { CheckboxPair(filter, "online", "1", "2"), CheckboxPair(filter, "in_jail", "1", "2") };
	}

	/// <summary>A pair of exclusive filter checkboxes giving the key's left or right value, or "0".</summary>
	static TheWorldPanelPlayersFilter.OppositeCheckboxGroupObjects CheckboxPair(TheWorldPanelPlayersFilter filter, string key, string left, string right)
	{
		// requestKey names the reply field that this pair sets.
		var pair = new TheWorldPanelPlayersFilter.OppositeCheckboxGroupObjects { requestKey = key, leftCheckboxValue = left, rightCheckboxValue = right };
		// Toggle names join the key and the value. For key "online" with values "1" and "2" they
		// are "online1" and "online2".
		pair.leftCheckboxGO = Add<UIToggle>(filter.gameObject, key + left);
		pair.rightCheckboxGO = Add<UIToggle>(filter.gameObject, key + right);
		// Both toggles call the filter's CheckboxSelected and pass themselves.
		Ticks(filter, "CheckboxSelected", pair.leftCheckboxGO, pair.rightCheckboxGO);
		return pair;
	}
}
