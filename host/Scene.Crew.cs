// The crew area's objects: the crew/cartel selection, My Crew and its tabs, forming or joining a crew, another
// crew's profile and the manage-member popup. Its helpers (CrewTable, CrewNoData) serve the
// cartel area too.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Adds the selection widget, two popups, the form-or-join panel with three tabs, My Crew with
	/// six tabs, and the crew profile.
	/// </summary>
	static partial void AddCrew(GameObject panels, GameObject popups)
	{
		// the selection, on the object PanelsManager shows; nothing opens its popup twin
		GameObject selection = panels.transform.parent.GetComponentInChildren<PanelsManager>(true).crewCartelSelectionWidget;
		selection.AddComponent<CrewCartelSelectionWidget>();
		Add<CrewCartelSelectionPopup>(popups, "CrewCartelSelectionPopup");

		CrewCartelManageMemberPopup manage = Add<CrewCartelManageMemberPopup>(popups, "CrewCartelManageMemberPopup");
		// Toggling the bank-access checkbox calls BankAccessCheckboxValueChanged on the popup by
		// name.
		manage.canAccessBankCheckbox.onChange.Add(new EventDelegate(manage, "BankAccessCheckboxValueChanged"));

		// forming or joining
		FormOrJoinCrew join = Add<FormOrJoinCrew>(panels, "FormOrJoinCrew");
		TopMenu(join.topMenu);
		FormACrewWidget form = Add<FormACrewWidget>(join.gameObject, "FormACrew");
		// The form table goes on the widget's existing formACrewTableGO.
		CrewTable<TableView_FormNewCrew>(form.formACrewTableGO, Cell<TableViewCell_FormNewCrew>("nickname"));
		CrewNoData(form.noDataFoundLabelGO);
		form.crewNameTextField.onChange.Add(new EventDelegate(form, "CrewNameTextFieldChanged"));
		JoinFormCrewInvSent sent = Add<JoinFormCrewInvSent>(join.gameObject, "InvitationsSent");
		// Both tables start with null, so CrewTable makes new objects named after their view
		// types; CrewContainer then puts them under the widget as container "0" for form-crew
		// invitations and "1" for join-crew invitations.
		sent.containersGOList = new List<JoinFormCrewInvBase.ContainerObject> {
			CrewContainer(sent, "0", CrewTable<TableView_InvSentFormCrew>(null, Cell<TableViewCell_InvSentFormCrew>("nickname"))),
			CrewContainer(sent, "1", CrewTable<TableView_InvSentJoinCrew>(null, Cell<TableViewCell_InvSentJoinCrew>("name"))) };
		JoinFormCrewInvReceived received = Add<JoinFormCrewInvReceived>(join.gameObject, "InvitationsReceived");
		// The received side mirrors the sent side, with the same two container IDs.
		received.containersGOList = new List<JoinFormCrewInvBase.ContainerObject> {
			CrewContainer(received, "0", CrewTable<TableView_InvReceivedFormCrew>(null, Cell<TableViewCell_InvReceivedFormCrew>("nickname"))),
			CrewContainer(received, "1", CrewTable<TableView_InvReceivedJoinCrew>(null, Cell<TableViewCell_InvReceivedJoinCrew>("name"))) };
		join.subpanesGOList = new List<FormOrJoinCrew.SubpanelObject> {
			new FormOrJoinCrew.SubpanelObject { subpanelID = "0", subpanelWidgetGO = form.gameObject },
			new FormOrJoinCrew.SubpanelObject { subpanelID = "1", subpanelWidgetGO = sent.gameObject },
			new FormOrJoinCrew.SubpanelObject { subpanelID = "2", subpanelWidgetGO = received.gameObject } };

		// my crew and its tabs (3, the forum, opens its own panel)
		MyCrew crew = Add<MyCrew>(panels, "MyCrew");
		TopMenu(crew.topMenu);
		MyCrewWidget overview = Add<MyCrewWidget>(crew.gameObject, "Overview");
		Link(overview, "newsNotification", Add<NotificationsNo>(overview.gameObject, "newsNotification"));
		overview.descriptionLabel.gameObject.AddComponent<GeneralLabel>().serverKey = "description";
		ServerLabel(overview.gameObject, "name");
		ServerLabel(overview.gameObject, "no_members");
		overview.repStatusGrayBkSprite.width = 200;
		MyCrewPlayersListWidget members = Add<MyCrewPlayersListWidget>(crew.gameObject, "Members");
		CrewTable<TableView_MyCrewPlayersList>(members.tableGO, Cell<TableViewCell_MyCrewPlayersList>("nickname"));
		CrewNoData(members.noDataFoundLabelGO);
		members.searchTextField.onChange.Add(new EventDelegate(members, "SearchTextFieldValueChanged"));
		MyCrewBankWidget bank = Add<MyCrewBankWidget>(crew.gameObject, "Bank");
		ServerLabel(bank.gameObject, "bank_cash");
		ServerLabel(bank.gameObject, "withdraw_limit");
		MyCrewVotingWidget voting = Add<MyCrewVotingWidget>(crew.gameObject, "Voting");
		CrewTable<TableView_MyCrewVoting>(voting.tableGO, Cell<TableViewCell_MyCrewVoting>("nickname", "votes"));
		CrewNoData(voting.noDataFoundLabelGO);
		MyCrewInvSentWidget reqSent = Add<MyCrewInvSentWidget>(crew.gameObject, "RequestsSent");
		// This table has three cell prefabs: a header with a title, player rows and cartel rows.
		CrewTable<TableView_MyCrewInvSent>(reqSent.tableGO, Cell<TableViewCell_MyCrewInvSentHeader>("title"),
			Cell<TableViewCell_MyCrewInvSentPlayer>("nickname"), Cell<TableViewCell_MyCrewInvSentCartels>("name"));
		CrewNoData(reqSent.noDataFoundLabelGO);
		MyCrewInvReceivedWidget reqReceived = Add<MyCrewInvReceivedWidget>(crew.gameObject, "RequestsReceived");
		CrewTable<TableView_MyCrewInvReceived>(reqReceived.tableGO, Cell<TableViewCell_MyCrewlInvReceivedHeader>("title"),
			Cell<TableViewCell_MyCrewInvReceivedPlayer>("nickname"), Cell<TableViewCell_MyCrewlInvReceivedCartels>("name"));
		CrewNoData(reqReceived.noDataFoundLabelGO);
		crew.subpanesGOList = new List<MyCrew.SubpanelObject>();
		foreach (var tab in new (string, Component)[] { ("0", overview), ("1", members), ("2", bank), ("4", voting), ("5", reqSent), ("6", reqReceived) })
			crew.subpanesGOList.Add(new MyCrew.SubpanelObject { subpanelID = tab.Item1, subpanelWidgetGO = tab.Item2.gameObject });

		// another crew's profile: its details and its players
		CrewProfile profile = Add<CrewProfile>(panels, "CrewProfile");
		ServerLabel(profile.gameObject, "name");
		ServerLabel(profile.gameObject, "description");
		// The profile's players table lives on a new "Players" child.
		CrewTable<GeneralTableWithArray>(Child(profile.gameObject, "Players"), Cell<TableViewCell_General>("nickname"));
	}

	/// <summary>The table view on go (a new object when null), with its cell prefabs; returns go.</summary>
	public static GameObject CrewTable<T>(GameObject go, params GameObject[] cells) where T : GeneralTableView
	{
		// For a null go, a new object is named after T, for example "TableView_InvSentFormCrew";
		// go is returned rather than the view so that callers can reparent it.
		go = go ?? new GameObject(typeof(T).Name);
		Table<T>(go, cells);
		return go;
	}

	/// <summary>The text a no-data object shows.</summary>
	public static void CrewNoData(GameObject go)
	{
		// The text sits on a child named "label", not on go itself.
		Child(go, "label").AddComponent<UILabel>().text = "No data found";
	}

	static JoinFormCrewInvBase.ContainerObject CrewContainer(Component owner, string id, GameObject table)
	{
		// Each container gets its own no-data child named "NoData" plus the ID, for example
		// "NoData1" for container "1".
		var c = new JoinFormCrewInvBase.ContainerObject { containerID = id, containerTableGO = table, noDataFoundLabelGO = Child(owner.gameObject, "NoData" + id) };
		// The table is reparented under the owner with worldPositionStays false, so it keeps its
		// local position and scale.
		table.transform.SetParent(owner.transform, false);
		CrewNoData(c.noDataFoundLabelGO);
		return c;
	}
}
