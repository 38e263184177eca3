// The cartel area's objects: forming a cartel, My Cartel and its tabs, and another cartel's profile (helpers in
// Scene.Crew.cs).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Three panels go under panels: FormCartel with three tabs, MyCartel with six tabs, and
	/// CartelProfile. All the tables are built through CrewTable and the empty texts through
	/// CrewNoData.
	/// </summary>
	static partial void AddCartel(GameObject panels, GameObject popups)
	{
		// forming: requests to form, sent and received
		FormCartel formPanel = Add<FormCartel>(panels, "FormCartel");
		TopMenu(formPanel.topMenu);
		FormCartelWidget form = Add<FormCartelWidget>(formPanel.gameObject, "FormACartel");
		CrewTable<TableView_FormCartel>(form.tableGO, Cell<TableViewCell_FormCartel>("name"));
		CrewNoData(form.noDataFoundLabelGO);
		// EventDelegate holds the method by its name, CartelNameTextFieldChanged, so renaming that
		// method on FormCartelWidget breaks this hookup without a compile error.
		form.cartelNameTextField.onChange.Add(new EventDelegate(form, "CartelNameTextFieldChanged"));
		FormCartelInvSentWidget sent = Add<FormCartelInvSentWidget>(formPanel.gameObject, "RequestsSent");
		CrewTable<TableView_FormCartelInvSent>(sent.tableGO, Cell<TableViewCell_FormCartelInvSent>("name"));
		CrewNoData(sent.noDataFoundLabelGO);
		FormCartelInvReceivedWidget received = Add<FormCartelInvReceivedWidget>(formPanel.gameObject, "RequestsReceived");
		CrewTable<TableView_FormCartelInvReceived>(received.tableGO, Cell<TableViewCell_FormCartelInvReceived>("name"));
		CrewNoData(received.noDataFoundLabelGO);
		// The tab IDs are strings and follow the order form, sent, received, so "0" is the form
		// widget and "2" is the requests-received widget.
		formPanel.subpanesGOList = new List<FormCartel.SubpanelObject>();
		// The tuples are typed (string, Component) so that the three different widget types fit
		// one array; each entry stores the widget's gameObject, not the component.
		foreach (var tab in new (string, Component)[] { ("0", form), ("1", sent), ("2", received) })
			formPanel.subpanesGOList.Add(new FormCartel.SubpanelObject { subpanelID = tab.Item1, subpanelWidgetGO = tab.Item2.gameObject });

		// my cartel and its tabs (3, the forum, opens its own panel)
		MyCartel cartel = Add<MyCartel>(panels, "MyCartel");
		TopMenu(cartel.topMenu);
		MyCartelWidget overview = Add<MyCartelWidget>(cartel.gameObject, "Overview");
		// The notification counter is created as a child of the overview and then handed to Link
		// under the field name newsNotification.
		Link(overview, "newsNotification", Add<NotificationsNo>(overview.gameObject, "newsNotification"));
		overview.descriptionLabel.gameObject.AddComponent<GeneralLabel>().serverKey = "description";
		ServerLabel(overview.gameObject, "name");
		overview.repStatusGrayBkSprite.width = 200;
		MyCartelCrewsListWidget crews = Add<MyCartelCrewsListWidget>(cartel.gameObject, "Crews");
		CrewTable<TableView_MyCartelCrewsList>(crews.tableGO, Cell<TableViewCell_MyCartelCrewsList>("name"));
		CrewNoData(crews.noDataFoundLabelGO);
		// Typing in the crews search field calls SearchTextFieldValueChanged on the crews widget
		// by name.
		crews.searchTextField.onChange.Add(new EventDelegate(crews, "SearchTextFieldValueChanged"));
		MyCartelBankWidget bank = Add<MyCartelBankWidget>(cartel.gameObject, "Bank");
		ServerLabel(bank.gameObject, "bank_cash");
		MyCartelVotingWidget voting = Add<MyCartelVotingWidget>(cartel.gameObject, "Voting");
		// Voting rows show two keyed values, name and votes.
		CrewTable<TableView_MyCartelVoting>(voting.tableGO, Cell<TableViewCell_MyCartelVoting>("name", "votes"));
		CrewNoData(voting.noDataFoundLabelGO);
		MyCartelInvitationsSentWidget reqSent = Add<MyCartelInvitationsSentWidget>(cartel.gameObject, "InvitationsSent");
		CrewTable<TableView_MyCartelInvSent>(reqSent.tableGO, Cell<TableViewCell_MyCartelInvSent>("name"));
		CrewNoData(reqSent.noDataFoundLabelGO);
		MyCartelInvReceivedWidget reqReceived = Add<MyCartelInvReceivedWidget>(cartel.gameObject, "RequestsReceived");
		CrewTable<TableView_MyCartelInvReceived>(reqReceived.tableGO, Cell<TableViewCell_MyCartelInvReceived>("name"));
		CrewNoData(reqReceived.noDataFoundLabelGO);
		cartel.subpanesGOList = new List<MyCartel.SubpanelObject>();
		// The IDs are not list positions: voting is at position 3 but has ID "4", and reqReceived
		// is at position 5 with ID "6".
		foreach (var tab in new (string, Component)[] { ("0", overview), ("1", crews), ("2", bank), ("4", voting), ("5", reqSent), ("6", reqReceived) })
			cartel.subpanesGOList.Add(new MyCartel.SubpanelObject { subpanelID = tab.Item1, subpanelWidgetGO = tab.Item2.gameObject });

		// another cartel's profile: its details and its crews
		CartelProfile profile = Add<CartelProfile>(panels, "CartelProfile");
		ServerLabel(profile.gameObject, "name");
		ServerLabel(profile.gameObject, "description");
		// The profile's crews table lives on a new "Crews" child and uses the general array table
		// with a name-only cell.
		CrewTable<GeneralTableWithArray>(Child(profile.gameObject, "Crews"), Cell<TableViewCell_General>("name"));
	}
}
