/*
 * Covers the people panels: all-time and weekly tops, friends and foes with their confirms, the
 * jail filter and paging, blocked users, mentored users, and the world search of players, crews
 * and cartels. Tests reach empty and multi-page cases by passing canned JSON replies to the
 * TestGame constructor, or by swapping a reply mid-test with Answer. They then read the screen
 * text and the last recorded request of each kind. Several checks assert that a request is absent
 * before ConfirmPopup.OKClicked and present after it, showing the action waits for the confirm.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PeopleTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void TopsShowTheirTabsAndRankedPlayers()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleAllTimeTops");
			Assert.NotNull(game.Sent("MTops/top_users_submenus"));
			Assert.Contains("title: Fighters", screen);
			// Cash values are shown with thousands separators.
			Assert.Contains("subTitleText: Cash 1,250,000", screen);
			Assert.Contains("textBusted: BUSTED", screen);
			// The second tab changes the subtitle from cash to fights won.
			screen = game.Do("call GeneralTopMenuButton#2.ButtonClicked");
			Assert.Contains("subTitleText: Fights won: 412", screen);
			screen = game.Do("call PanelsManager.ShowPanel PanelTypePeopleWeeklyTops");
			Assert.NotNull(game.Sent("MAccolades/weekly_top_earners"));
			Assert.Contains("subTitleText: Earned this week: $240,000", screen);
			// Row 2 of the weekly tops is player 58, whose profile opens.
			screen = game.Do("call TableViewCell_Top#2.CellClicked");
			Assert.Equal("58", game.Sent("MUsers/list_basic_info_unity").Parameters["id"]);
			Assert.Contains("[panel OtherPlayerProfile]", screen);
		}
	}

	[Fact]
	public void FriendRequestsAndFoesAreHandledAfterAConfirm()
	{
		using (var game = new TestGame()) {
			// Third tab, first row ticked, then accept pressed.
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleFriendsFoes", "call GeneralTopMenuButton#3.ButtonClicked", "type TableViewCell_FriendsFoes#1.checkBox true", "call People_FriendsFoes_Panel.AcceptButtonPressed");
			Assert.Null(game.Sent("MUsers/confirm_friend_all"));
			game.Do("call ConfirmPopup.OKClicked");
			// The ids parameter holds the ticked row's id, 77.
			Assert.Equal("77", game.Sent("MUsers/confirm_friend_all").Parameters["ids"]);

			// the foes tab shows the jail filter; ticking "in jail" narrows the list
			string screen = game.Do("call GeneralTopMenuButton#2.ButtonClicked");
			Assert.Contains("titleText: Snitch", screen);
			screen = game.Do("type People_FriendsFoes_Panel.inJailCheckBox true");
			// Ticking the box resends the foes search with in_jail 1, and the new reply no longer
			// lists Snitch.
			Assert.Equal("1", game.Sent("MUsers/list_foes_unity").Parameters["in_jail"]);
			Assert.DoesNotContain("Snitch", screen);
			game.Do("type TableViewCell_FriendsFoes#1.checkBox true", "call People_FriendsFoes_Panel.DeleteButtonPressed", "call ConfirmPopup.OKClicked");
			// After the confirm, deleting sends the ticked foe's id 66 under foe_ids.
			Assert.Equal("66", game.Sent("MUsers/remove_foe_all").Parameters["foe_ids"]);
		}
	}

	[Fact]
	public void FriendsComeByPage()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleFriendsFoes");
			Assert.Contains("title: 2", screen);
			// Top menu button #6 requests page 2 of the friends list.
			game.Do("call GeneralTopMenuButton#6.ButtonClicked");
			Assert.Equal("2", game.Sent("MUsers/list_friends_unity").Parameters["pages"]);
		}
	}

	[Fact]
	public void AJailFilterStartsTheFoesAtPageOne()
	{
		// The override reply reports total_pages 3; top button #7 then requests page 3.
		using (var game = new TestGame(("MUsers.list_foes_unity.unknown", "{\"list\": [{\"id\": \"67\", \"nickname\": \"Snitch\"}], \"total_pages\": \"3\"}"))) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleFriendsFoes", "call GeneralTopMenuButton#2.ButtonClicked", "call GeneralTopMenuButton#7.ButtonClicked");
			Assert.Equal("3", game.Sent("MUsers/list_foes_unity").Parameters["pages"]);
			// Changing the jail filter resets the foes search to page 1 and rebuilds the pager, so
			// no 3 entry remains.
			string screen = game.Do("type People_FriendsFoes_Panel.inJailCheckBox true");
			Assert.Equal("1", game.Sent("MUsers/list_foes_unity").Parameters["pages"]);
			Assert.Contains("title: 1", screen);
			Assert.DoesNotContain("title: 3", screen);
		}
	}

	[Fact]
	public void FriendsAndFoesWithoutAListShowNoPlayers()
	{
		// A foes reply without a list key must show the No players label rather than leftover
		// rows.
		using (var game = new TestGame(("MUsers.list_foes_unity", "{}"))) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleFriendsFoes", "call GeneralTopMenuButton#2.ButtonClicked");
			Assert.DoesNotContain("BigTony", screen);
			Assert.Contains("No players", screen);
			// Swapped only now so that the friends tab, reached through tab 3 and then tab 1, also
			// gets an empty object.
			game.Answer("MUsers.list_friends_unity", "{}");
			screen = game.Do("call GeneralTopMenuButton#3.ButtonClicked", "call GeneralTopMenuButton#1.ButtonClicked");
			Assert.DoesNotContain("Rookie", screen);
			Assert.Contains("No players", screen);
		}
	}

	[Fact]
	public void UnblockingReloadsTheBlockedList()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleBlockedUsers");
			Assert.Contains("titleText: Troll", screen);
			// the last one unblocked: the reply has no list
			game.Answer("MPMBlock.get_blocked_unity", "{}");
			// Unblocking sends player 91, then reloads the blocked list, which is now empty.
			screen = game.Do("call TableViewCell_BlockedUsers#2.UnblockPlayer");
			Assert.Equal("91", game.Sent("MPMBlock/unblock").Parameters["another_users_id"]);
			// The reload must be the very last request recorded.
			Assert.Equal("MPMBlock/get_blocked_unity", game.host.server.Requests.Select(r => r.Class + "/" + r.Event).Last());
			Assert.DoesNotContain("Troll", screen);
			Assert.Contains("No blocked users", screen);
		}
	}

	[Fact]
	public void MentoredUsersComeInPagesOf25()
	{
		// Builds exactly 25 rows, users_id 1 to 25, so a full page arrives.
		string rows = string.Join(",", Enumerable.Range(1, 25).Select(i => "{\"users_id\": \"" + i + "\", \"nickname\": \"Recruit" + i + "\"}"));
		using (var game = new TestGame(("MUserMentor.list_mentored_users_unity", "{\"list\": [" + rows + "]}"))) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleUsersMentored");
			Assert.Contains("titleText: Recruit1", screen);
			Assert.DoesNotContain("No users mentored", screen);

			// the scroll bar reaches the end: the next page is asked for once
			var panel = game.Active<People_UsersMentored_Panel>();
			panel.mainTableScrollBar.value = 1;
			// RunFrame lets the panel see the end position before the bar moves back to 0.
			EngineLoop.RunFrame();
			panel.mainTableScrollBar.value = 0;
			game.Do("wait 0.1");
			Assert.Equal("2", game.Sent("MUserMentor/list_mentored_users_unity").Parameters["pages"]);
			// 50 cells are the first 25 plus a second page, which the same canned reply fills.
			Assert.Equal(50, panel.GetComponentsInChildren<TableViewCell_Top>().Length);
		}
	}

	[Fact]
	public void MentoredUsersWithoutAListShowTheLabel()
	{
		using (var game = new TestGame()) {
			Assert.Contains("titleText: Newbie", game.Do(Start, "call PanelsManager.ShowPanel PanelTypePeopleUsersMentored"));
			// The reply is swapped and the panel reopened, so the earlier Newbie row must be
			// cleared.
			game.Answer("MUserMentor.list_mentored_users_unity", "{}");
			string screen = game.Do("call PanelsManager.ShowPanel PanelTypePeopleUsersMentored");
			Assert.DoesNotContain("Newbie", screen);
			Assert.Contains("No users mentored", screen);
		}
	}

	[Fact]
	public void TheWorldSearchesPlayersWithTheFilterAndAttacks()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeTheWorld");
			Assert.Equal("1", game.Sent("MUsers/list_users").Parameters["pages"]);
			Assert.Contains("nickname: Vito", screen);
			Assert.Contains("accoladesLabel: Top Fighter x2", screen);
			// The second player row has its attack button disabled.
			Assert.False(game.host.Find("TableViewCell_TheWorldPlayers#2").GetComponent<TableViewCell_TheWorldPlayers>().attackButton.isEnabled);
			// Opens the filter view without reloading the list, then searches by name for online
			// players only.
			game.Do("call TheWorldPanel.ShowPanelByIDWithoutUpdate 3", "type TheWorldPanelPlayersFilter.nameTextField Vito", "type TheWorldPanelPlayersFilter.online1 true", "call TheWorldPanelPlayersFilter.SearchButtonPushed");
			GameServer.Request search = game.Sent("MUsers/list_users");
			Assert.Equal("Vito", search.Parameters["searchString"]);
			Assert.Equal("1", search.Parameters["online"]);
			// An unticked jail filter still sends in_jail as 0 rather than leaving it out.
			Assert.Equal("0", search.Parameters["in_jail"]);
			screen = game.Do("call TableViewCell_TheWorldPlayers.AttackButtonPushed");
			// The first row's attack targets player 7 and shows the fight result popup.
			Assert.Equal("7", game.Sent("MUsers/attack_player_new").Parameters["player_def_id"]);
			Assert.Contains("[popup FightResultPopup]", screen);
		}
	}

	[Fact]
	public void TheWorldListsCrewsAndCartels()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeTheWorld", "call GeneralTopMenuButton#2.ButtonClicked");
			string screen = game.Do("type TheWorldPanelCrews.crewSearchTextField Owls", "call TheWorldPanelCrews.CrewSearchButtonPushed");
			// The typed crew text is sent as searchString.
			Assert.Equal("Owls", game.Sent("MUsers/list_crews").Parameters["searchString"]);
			Assert.Contains("name: Night Owls", screen);
			Assert.Contains("label: Search", screen);
			screen = game.Do("call GeneralTopMenuButton#3.ButtonClicked");
			Assert.Contains("name: Harbor Syndicate", screen);
			game.Do("call TableViewCell_TheWorldCartels#2.CellClicked");
			// Row 2 of the cartel tab opens cartel 3.
			Assert.Equal("3", game.Sent("MCartel_Unity/list_cartel_details").Parameters["cartel_id"]);
		}
	}
}
