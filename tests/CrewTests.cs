/*
 * Walks through the crew screens in a scripted TestGame session: forming or joining a crew, the My
 * Crew page, member management, bank, voting, invitations and another crew's profile. FormDocks is
 * the shared prefix that creates an account and forms a crew, so later steps run as a member of
 * that crew. Some tests pass answer overrides to TestGame, or a gallery picture through an
 * environment variable, to steer the client down other branches. Each test checks the requests
 * that Sent finds along with the screen text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CrewTests
{
	// A new player forms the crew "Docks" (id 7 in the answers) and lands on My Crew.
	static readonly string[] FormDocks = { "call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeCrewJoinOrForm 0",
		"type FormACrewWidget.crewNameTextField Docks", "call FormACrewWidget.FormCrewButtonPushed" };

	[Fact]
	public void HeadquartersOpenFormOrJoinWithoutCrewElseMyCrew()
	{
		using (var game = new TestGame()) {
			// Without a crew, headquarters opens Form or Join and loads the crew requests for the
			// player.
			game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowCrewCartelSelectionWidget true");
			string screen = game.Do("call CrewCartelSelectionWidget.CrewHeadquatersClicked");
			Assert.Contains("[panel FormOrJoinCrew] My Crew", screen);
			Assert.Contains("nickname: Player2", screen);
			Assert.Equal("5", game.Sent("MCrew_Unity/list_user_crew_request").Parameters["request_users_id"]);
			// The account already exists, so only the naming and forming steps of FormDocks are
			// replayed. After that, the same headquarters button opens My Crew.
			game.Do(FormDocks[2], FormDocks[3], "call PanelsManager.ShowCrewCartelSelectionWidget true");
			screen = game.Do("call CrewCartelSelectionWidget.CrewHeadquatersClicked");
			Assert.Contains("[panel MyCrew] My Crew", screen);
			Assert.Contains("name: Crew 7", screen);
		}
	}

	[Fact]
	public void FormOrJoinCrew()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(FormDocks);
			Assert.Equal("Docks", game.Sent("MCrew_Unity/create_crew").Parameters["name"]);
			Assert.Contains("[panel MyCrew] My Crew", screen);
			// Leaving the crew returns the player to Form or Join. There, tab 2 lists the requests
			// sent and tab 3 the invitations received.
			game.Do("call MyCrewWidget.LeaveDisbandButtonPushed", "call ConfirmPopup.OKClicked");
			screen = game.Do("call GeneralTopMenuButton#2.ButtonClicked");
			Assert.Contains("nickname: Vinnie", screen);
			Assert.Contains("name: Southside", screen);
			// Cancelling a sent request denies it by its request id 43, not by the crew's id.
			game.Do("call TableViewCell_InvSentFormCrew.CancelButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal("43", game.Sent("MCrew_Unity/deny_crew_requests").Parameters["request_id"]);
			screen = game.Do("call GeneralTopMenuButton#3.ButtonClicked");
			Assert.Equal("1", game.Sent("MCrew_Unity/list_user_invites_request").Parameters["invite"]);
			Assert.Contains("nickname: Sal", screen);
			// Accepting the received invitation sends its request id 51 and lands in that crew's
			// page.
			screen = game.Do("call TableViewCell_InvReceivedJoinCrew.AcceptButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal("51", game.Sent("MCrew_Unity/accept_crew_invites_requests").Parameters["crew_invites_req_id"]);
			Assert.Contains("name: Crew 12", screen);
		}
	}

	[Fact]
	public void MyCrewShowsTheCrewAndReplacesItsAvatar()
	{
		// A real 2x2 PNG is written to a unique temp file, and its path is passed through
		// NATIVE_GALLERY_PICTURE so the avatar picker returns that picture. The finally block
		// clears the variable and deletes the file even when an assertion fails.
		string picture = Path.Combine(Path.GetTempPath(), "crew-avatar-" + Guid.NewGuid().ToString("N") + ".png");
		File.WriteAllBytes(picture, new Texture2D(2, 2).EncodeToPNG());
		Environment.SetEnvironmentVariable("NATIVE_GALLERY_PICTURE", picture);
		try {
			using (var game = new TestGame()) {
				string screen = game.Do(FormDocks);
				Assert.Equal("7", game.Sent("MCrew_Unity/list_crew_details_cw").Parameters["crew_id"]);
				Assert.Contains("averageRepValueLabel: 250/1000", screen);
				Assert.Contains("averageRankValueLabel: Hustlers", screen);
				Assert.Contains("descriptionLabel: We run the docks", screen);
				Assert.Contains("leaveDisbandCrewButtonLabel: Leave Crew", screen);
				// Typing the 14-character "Docks and more" leaves 136 characters, so the
				// description limit works out to 150.
				Assert.Contains("remainingCharsLabel: 136 characters left", game.Do("call MyCrewWidget.DescriptionButtonPushed", "type TextFieldType4Popup.valueTextField Docks and more"));
				game.Do("call TextFieldType4Popup.OKClicked");
				Assert.Equal("Docks and more", game.Sent("MCrew_Unity/update_description_crew").Parameters["description"]);
				// The reputation shows 250 of 1000 points, and the bar width of 50 matches a full
				// width of 200 scaled by 250/1000.
				Assert.Equal(50, game.Active<MyCrewWidget>().repStatusRedBkSprite.width);
				// The avatar upload returns a stored name, and the client then fetches the image
				// under that same name.
				game.Do("call MyCrewWidget.UpdateAvatarButtonPushed", "call ConfirmPopup.OKClicked");
				string stored = game.Sent("MCrew/upload_crew_avatar").Parameters["upload"];
				Assert.Equal(stored, game.Sent("MImages/get_image").Parameters["name"]);
			}
		} finally {
			Environment.SetEnvironmentVariable("NATIVE_GALLERY_PICTURE", null);
			File.Delete(picture);
		}
	}

	[Fact]
	public void MyCrewAtTheTopRankShowsAFullBar()
	{
		// The quoted 1000 in the stored answer becomes 0, and the rank becomes Made Men. This
		// feeds the top-rank case, where the label reads 250/0 and the bar must be drawn at its
		// full width of 200.
		string top = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "answers", "MCrew_Unity.list_crew_details_cw.json")).Replace("\"1000\"", "\"0\"").Replace("Hustlers", "Made Men");
		using (var game = new TestGame(("MCrew_Unity.list_crew_details_cw", top))) {
			string screen = game.Do(FormDocks);
			Assert.Contains("averageRepValueLabel: 250/0", screen);
			Assert.Contains("averageRankValueLabel: Made Men", screen);
			Assert.Contains("leaveDisbandCrewButtonLabel: Leave Crew", screen);
			Assert.Equal(200, game.Active<MyCrewWidget>().repStatusRedBkSprite.width);
		}
	}

	[Fact]
	public void LeavingOrDisbandingReturnsToFormOrJoin()
	{
		using (var game = new TestGame()) {
			game.Do(FormDocks);
			// Leaving asks for confirmation first. Only after OK does leave_the_crew go out and
			// the panel fall back to Form or Join.
			string screen = game.Do("call MyCrewWidget.LeaveDisbandButtonPushed");
			Assert.Contains("bodyTextLabel: Are you sure you want to leave the crew?", screen);
			screen = game.Do("call ConfirmPopup.OKClicked");
			Assert.NotNull(game.Sent("MCrew_Unity/leave_the_crew"));
			Assert.Contains("[panel FormOrJoinCrew]", screen);
		}
		// the last member disbands; the panel moves on only when the server says YES
		foreach (string success in new[] { "YES", "NO" })
			using (var game = new TestGame(("MCrew_Unity.list_crew_details_cw", "{\"0\": {\"name\": \"Solo\", \"no_members\": \"1\", \"reputation\": {\"rep_points\": \"0\", \"next_level_rank_points\": \"10\"}}}"),
				("MCrew_Unity.disband_crew", "{\"data\": {\"success\": \"" + success + "\"}, \"remember\": {\"my_crew_id\": \"-1\"}}"))) {
				// With a single member, the button reads Disband Crew instead of Leave Crew.
				Assert.Contains("leaveDisbandCrewButtonLabel: Disband Crew", game.Do(FormDocks));
				string screen = game.Do("call MyCrewWidget.LeaveDisbandButtonPushed", "call ConfirmPopup.OKClicked");
				Assert.NotNull(game.Sent("MCrew_Unity/disband_crew"));
				// On a NO answer the player stays on My Crew.
				Assert.Contains(success == "YES" ? "[panel FormOrJoinCrew]" : "[panel MyCrew]", screen);
			}
	}

	[Fact]
	public void MembersAreManaged()
	{
		using (var game = new TestGame()) {
			game.Do(FormDocks);
			game.Do("call GeneralTopMenuButton#2.ButtonClicked");
			// The search string is sent exactly as typed. The first active row has its manage
			// button hidden, while row 2, Vinnie, can be managed.
			string screen = game.Do("type MyCrewPlayersListWidget.searchTextField Vin", "call MyCrewPlayersListWidget.SearchButtonPushed");
			Assert.Equal("Vin", game.Sent("MCrew_Unity/list_my_crew_players").Parameters["searchString"]);
			Assert.Contains("nickname: Vinnie", screen);
			Assert.False(game.Active<TableViewCell_MyCrewPlayersList>().manageButton.activeSelf);
			Assert.Contains("kickMemberButtonLabel: Kick Player", game.Do("call TableViewCell_MyCrewPlayersList#2.ManageButtonPushed"));
			game.Do("call CrewCartelManageMemberPopup.UpdatePrivilegesButtonPushed");
			var privileges = game.Sent("MCrew_Unity/set_user_privileges").Parameters;
			// Without edits in the popup, the privilege update sends Vinnie's user id 21 with
			// banking allowed, a 5000 day limit and no kicking.
			Assert.Equal(("21", "1", "5000", "0"), (privileges["target_users_id"], privileges["can_bank"], privileges["day_limit"], privileges["can_kick"]));
			// Making Vinnie leader and kicking him each reopen the manage popup, and both go
			// through a confirm before their request is sent.
			game.Do("call TableViewCell_MyCrewPlayersList#2.ManageButtonPushed", "call CrewCartelManageMemberPopup.MakeLeaderButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal("21", game.Sent("MCrew_Unity/give_up_capo").Parameters["new_capo_users_id"]);
			screen = game.Do("call TableViewCell_MyCrewPlayersList#2.ManageButtonPushed", "call CrewCartelManageMemberPopup.KickMemberButtonPushed");
			Assert.Contains("bodyTextLabel: Are you sure you want to kick Vinnie?", screen);
			game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("21", game.Sent("MCrew_Unity/kick_from_crew_cw").Parameters["kicked_users_id"]);
		}
	}

	[Fact]
	public void VotingBankAndInvitations()
	{
		using (var game = new TestGame()) {
			game.Do(FormDocks);
			// Tab 3 is the bank. Deposit and withdraw each need their own confirm before the
			// request goes out, and the deposit carries crew id 7.
			Assert.Contains("bank_cash: 125000", game.Do("call GeneralTopMenuButton#3.ButtonClicked"));
			Assert.Contains("bodyTextLabel: Are you sure you want to deposit $500 ?", game.Do("call MyCrewBankWidget.DepositCash 500"));
			game.Do("call ConfirmPopup.OKClicked", "call MyCrewBankWidget.WithdrawCash 200", "call ConfirmPopup.OKClicked");
			Assert.Equal(("500", "7"), (game.Sent("MCrew_Unity/bank_deposit").Parameters["amount"], game.Sent("MCrew_Unity/bank_deposit").Parameters["crew_id"]));
			Assert.Equal("200", game.Sent("MCrew_Unity/bank_withdraw").Parameters["amount"]);
			// Tab 5 is voting, and voting on row 2 names user 21.
			Assert.Contains("votes: 2", game.Do("call GeneralTopMenuButton#5.ButtonClicked"));
			game.Do("call TableViewCell_MyCrewVoting#2.VotePlayerButtonPushed");
			Assert.Equal("21", game.Sent("MCrew_Unity/change_capo_vote").Parameters["voted_users_id"]);
			string screen = game.Do("call GeneralTopMenuButton#6.ButtonClicked");
			// The expected times carry a narrow no-break space before AM, so they match the
			// formatted expiry text exactly.
			Assert.Contains("title: Players - requests sent\n  expiryDateValueLabel: 12/22/2026 10:00:00\u202FAM\n  nickname: Rocco\n  title: Cartels - invitations sent\n  expiryDateValueLabel: 12/23/2026 10:00:00\u202FAM\n  name: Los Reyes", screen);
			// Cancelling a sent cartel invitation finalises it with accepted 0, while accepting a
			// received player request further down finalises it with accepted 1.
			game.Do("call TableViewCell_MyCrewInvSentCartels.CancelButtonPushed", "call ConfirmPopup.OKClicked");
			var cancel = game.Sent("MCartel_Unity/final_invites_request_cartel_cw").Parameters;
			Assert.Equal(("71", "0"), (cancel["cartel_invites_req_id"], cancel["accepted"]));
			screen = game.Do("call GeneralTopMenuButton#7.ButtonClicked");
			Assert.Contains("title: Players - requests received\n  expiryDateValueLabel: 12/22/2026 11:00:00\u202FAM\n  nickname: Luca\n  title: Cartels - invitations received", screen);
			game.Do("call TableViewCell_MyCrewInvReceivedPlayer.AcceptButtonPushed", "call ConfirmPopup.OKClicked");
			var accept = game.Sent("MCrew_Unity/final_invites_request_crew_cw").Parameters;
			Assert.Equal(("62", "1"), (accept["crew_invites_req_id"], accept["accepted"]));
		}
	}

	[Fact]
	public void CrewProfileOffersJoinToTheCrewless()
	{
		using (var game = new TestGame()) {
			game.Do("call CreateAccountScript.CreateAccountPushed Tony");
			// The argument 12 opens that crew's profile. A player without a crew sees only Join,
			// and joining sends crew 12 with invite 0.
			string screen = game.Do("call PanelsManager.ShowPanel PanelTypeCrewProfile 12");
			Assert.Contains("[panel CrewProfile] Crew Profile\n  name: Crew 12\n  description: We run the docks\n  nickname: Marco\n  nickname: Gio", screen);
			CrewProfile profile = game.Active<CrewProfile>();
			Assert.True(profile.joinCrewButton.activeSelf);
			Assert.False(profile.inviteCrewButton.activeSelf);
			Assert.False(profile.formCartelButton.activeSelf);
			game.Do("call CrewProfile.JoinCrewButtonPushed");
			var join = game.Sent("MCrew_Unity/invites_request_crew_cw").Parameters;
			Assert.Equal(("12", "0"), (join["crew_id"], join["invite"]));
		}
	}
}
