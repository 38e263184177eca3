/*
 * Walks a crew through forming a cartel and using the My Cartel and Cartel Profile panels. Two
 * shared step lists first create the account, form the crew Docks and reach Cartel HQ, then form
 * the cartel Coast; tests run them in order and switch tabs with the top menu buttons. Cancelling,
 * accepting, kicking, depositing and leaving each pass through a confirm popup before their
 * request goes out. The tests read parameters through game.Sent, which returns the latest request
 * for a class and event. Two tests change canned answers first: one sets the next rank points to
 * zero, the other lowers the player's level.
 */
using System;
using System.IO;
using Xunit;

public class CartelTests
{
	// A new player forms the crew "Docks" (id 7) and opens Cartel HQ, which offers to form one.
	static readonly string[] CrewAtCartelHQ = { "call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeCrewJoinOrForm 0",
		"type FormACrewWidget.crewNameTextField Docks", "call FormACrewWidget.FormCrewButtonPushed",
		"call PanelsManager.ShowCrewCartelSelectionWidget true", "call CrewCartelSelectionWidget.CartelHeadquatersClicked" };
	// ... and forms the cartel "Coast" (id 3), landing on My Cartel.
	static readonly string[] FormCoast = { "type FormCartelWidget.cartelNameTextField Coast", "call FormCartelWidget.FormCartelButtonPushed" };

	[Fact]
	public void FormCartel()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(CrewAtCartelHQ);
			Assert.Contains("[panel FormCartel] My Cartel", screen);
			Assert.Contains("name: Southside", screen);
			// Cartel HQ asks for the cartel requests of crew 7, the crew just formed.
			Assert.Equal("7", game.Sent("MCartel_Unity/list_user_cartel_request").Parameters["request_crew_id"]);
			// Tab 2 lists the invitations this crew sent, and tab 3 those it received.
			Assert.Contains("name: Harbor Boys", game.Do("call GeneralTopMenuButton#2.ButtonClicked"));
			game.Do("call TableViewCell_FormCartelInvSent.CancelButtonPushed", "call ConfirmPopup.OKClicked");
			// Cancelling a sent invitation denies it by its request id.
			Assert.Equal("83", game.Sent("MCartel_Unity/deny_form_cartel_request_id").Parameters["request_id"]);
			Assert.Contains("name: Uptown", game.Do("call GeneralTopMenuButton#3.ButtonClicked"));
			game.Do("call TableViewCell_FormCartelInvReceived.AcceptButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal("84", game.Sent("MCartel_Unity/accept_form_cartel_request").Parameters["request_id"]);
			game.Do("call GeneralTopMenuButton#1.ButtonClicked");
			// Back on tab 1, the form takes the cartel name.
			screen = game.Do(FormCoast);
			var create = game.Sent("MCartel_Unity/create_cartel").Parameters;
			// The cartel is created for the requesting crew 7.
			Assert.Equal(("Coast", "7"), (create["name"], create["request_crew_id"]));
			Assert.Contains("[panel MyCartel] My Cartel", screen);
			screen = game.Do("call PanelsManager.ShowCrewCartelSelectionWidget true", "call CrewCartelSelectionWidget.CartelHeadquatersClicked");
			// Once the crew has a cartel, Cartel HQ shows Cartel 3.
			Assert.Contains("name: Cartel 3", screen);
		}
	}

	[Fact]
	public void MyCartelShowsTheCartelItsNewsAndLeaves()
	{
		using (var game = new TestGame()) {
			game.Do(CrewAtCartelHQ);
			string screen = game.Do(FormCoast);
			// My Cartel loads the details of cartel 3, the one just formed.
			Assert.Equal("3", game.Sent("MCartel_Unity/list_cartel_details").Parameters["cartel_id"]);
			Assert.Contains("averageRepValueLabel: 600/2000", screen);
			Assert.Contains("averageRankValueLabel: Syndicate", screen);
			Assert.Contains("descriptionLabel: Coast to coast", screen);
			Assert.Contains("leaveDisbandCartelButtonLabel: Leave Cartel", screen);
			// 600 of 2000 is 30 percent, and 30 percent of the 200-wide bar is 60.
			Assert.Equal(60, game.Active<MyCartelWidget>().repStatusRedBkSprite.width);
			// The capo news opens in a web view popup, which is closed before leaving.
			Assert.Contains("Don: meeting at the docks tonight.", game.Do("call MyCartelWidget.CapoNewsButtonPushed"));
			game.Do("call WebViewPopup.HidePopup");
			Assert.Contains("bodyTextLabel: Are you sure you want to leave the cartel?", game.Do("call MyCartelWidget.LeaveDisbandButtonPushed"));
			screen = game.Do("call ConfirmPopup.OKClicked");
			// Leaving sends the player's crew id and returns to the form screen.
			Assert.Equal("7", game.Sent("MCartel_Unity/leave_the_cartel").Parameters["crew_id"]);
			Assert.Contains("[panel FormCartel]", screen);
		}
	}

	[Fact]
	public void MyCartelAtTheTopRankShowsAFullBar()
	{
		// Sets the next rank points to 0 and the rank name to Commission in the details answer.
		string top = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "answers", "MCartel_Unity.list_cartel_details.json")).Replace("\"2000\"", "\"0\"").Replace("Syndicate", "Commission");
		using (var game = new TestGame(("MCartel_Unity.list_cartel_details", top))) {
			game.Do(CrewAtCartelHQ);
			string screen = game.Do(FormCoast);
			Assert.Contains("averageRepValueLabel: 600/0", screen);
			Assert.Contains("averageRankValueLabel: Commission", screen);
			Assert.Contains("leaveDisbandCartelButtonLabel: Leave Cartel", screen);
			// Zero next-rank points gives the full width of 200 rather than a fraction.
			Assert.Equal(200, game.Active<MyCartelWidget>().repStatusRedBkSprite.width);
		}
	}

	[Fact]
	public void CrewsVotingBankAndInvitations()
	{
		using (var game = new TestGame()) {
			game.Do(CrewAtCartelHQ);
			game.Do(FormCoast);
			Assert.Contains("name: Southside", game.Do("call GeneralTopMenuButton#2.ButtonClicked"));
			// The first crew row has no manage button. The second opens the manage popup, which
			// offers Make Don.
			Assert.False(game.Active<TableViewCell_MyCartelCrewsList>().manageButton.activeSelf);
			Assert.Contains("newLeaderButtonLabel: Make Don", game.Do("call TableViewCell_MyCartelCrewsList#2.ManageButtonPushed"));
			game.Do("call CrewCartelManageMemberPopup.UpdatePrivilegesButtonPushed", "call TableViewCell_MyCartelCrewsList#2.KickMemberButtonPushed", "call ConfirmPopup.OKClicked");
			var privileges = game.Sent("MCartel_Unity/set_crew_privileges").Parameters;
			// The privileges go out for crew 12 with can_bank 0 and can_kick 1, and the kick goes
			// to the same crew.
			Assert.Equal(("12", "0", "1"), (privileges["target_crew_id"], privileges["can_bank"], privileges["can_kick"]));
			Assert.Equal("12", game.Sent("MCartel_Unity/kick_from_cartel_cw").Parameters["crew_id"]);
			Assert.Contains("bank_cash: 900000", game.Do("call GeneralTopMenuButton#3.ButtonClicked"));
			// A deposit of 1000 is sent with cartel id 3 after confirming.
			game.Do("call MyCartelBankWidget.DepositCash 1000", "call ConfirmPopup.OKClicked");
			var deposit = game.Sent("MCartel_Unity/bank_deposit").Parameters;
			Assert.Equal(("1000", "3"), (deposit["amount"], deposit["cartel_id"]));
			Assert.Contains("votes: 3", game.Do("call GeneralTopMenuButton#5.ButtonClicked"));
			game.Do("call TableViewCell_MyCartelVoting#2.VoteCrewButtonPushed");
			// Voting on row 2 sends the voted crew 12 and the voter's crew 7.
			Assert.Equal(("12", "7"), (game.Sent("MCartel_Unity/change_don_vote").Parameters["voted_crew_id"], game.Sent("MCartel_Unity/change_don_vote").Parameters["crew_id"]));
			Assert.Contains("name: Uptown", game.Do("call GeneralTopMenuButton#6.ButtonClicked"));
			game.Do("call TableViewCell_MyCartelInvSent.CancelButtonPushed", "call ConfirmPopup.OKClicked");
			// Cancelling a sent invite answers it with accepted 0, and accepting a received one
			// answers with 1. Because Sent returns the latest call, the second check sees id 92.
			Assert.Equal(("91", "0"), (game.Sent("MCartel_Unity/final_invites_request_cartel_cw").Parameters["cartel_invites_req_id"], game.Sent("MCartel_Unity/final_invites_request_cartel_cw").Parameters["accepted"]));
			Assert.Contains("name: Riverside", game.Do("call GeneralTopMenuButton#7.ButtonClicked"));
			game.Do("call TableViewCell_MyCartelInvReceived.AcceptButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal(("92", "1"), (game.Sent("MCartel_Unity/final_invites_request_cartel_cw").Parameters["cartel_invites_req_id"], game.Sent("MCartel_Unity/final_invites_request_cartel_cw").Parameters["accepted"]));
		}
	}

	[Fact]
	public void VoteRowsOpenOtherCrewsProfilesOnly()
	{
		using (var game = new TestGame()) {
			game.Do(CrewAtCartelHQ);
			game.Do(FormCoast);
			game.Do("call GeneralTopMenuButton#5.ButtonClicked");
			// The first vote row leaves My Cartel on screen, and the second opens the profile of
			// crew 12.
			Assert.Contains("[panel MyCartel]", game.Do("call TableViewCell_MyCartelVoting#1.GoToProfileButtonPushed"));
			Assert.Contains("[panel CrewProfile]", game.Do("call TableViewCell_MyCartelVoting#2.GoToProfileButtonPushed"));
			Assert.Equal("12", game.Sent("MCrew_Unity/list_crew_players").Parameters["crew_id"]);
		}
	}

	[Fact]
	public void CartelProfileOffersJoinToACapoWithoutCartel()
	{
		// Replaces level 3 with level 2 in a canned user answer, keyed by the answer's file name.
		Func<string, (string, string)> capo = file => (file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "answers", file + ".json")).Replace("\"level\": \"3\"", "\"level\": \"2\""));
		using (var game = new TestGame(capo("MUsers.get_user_info"), capo("MUsers.get_user_basic_info"))) {
			// Only the first four steps run, so the crew exists with no cartel and Cartel HQ is
			// never opened.
			game.Do(CrewAtCartelHQ[0], CrewAtCartelHQ[1], CrewAtCartelHQ[2], CrewAtCartelHQ[3]);
			string screen = game.Do("call PanelsManager.ShowPanel PanelTypeCartelProfile 4");
			Assert.Contains("[panel CartelProfile] Cartel Profile\n  name: Cartel 4\n  description: Coast to coast\n  name: Southside\n  name: Uptown", screen);
			// This player sees the join button on cartel 4's profile.
			Assert.True(game.Active<CartelProfile>().joinCartelButton.activeSelf);
			game.Do("call CartelProfile.JoinCartelButtonPushed");
			var join = game.Sent("MCartel_Unity/invites_request_cartel_cw").Parameters;
			// Joining sends a request from crew 7 to cartel 4.
			Assert.Equal(("7", "4"), (join["crew_id"], join["cartel_id"]));
		}
	}
}
