/*
 * Exercises the main and the new assignment panels: their lists, their detail views and the button
 * that moves a quest on. Each test creates the account, opens a panel by type and reads the screen
 * text, the layout of the active widgets and the requests sent. Main quests go to the MQuests
 * class with a qid parameter, and new ones go to MQuestsNew with qid_new. One test rewrites canned
 * answers, read from the answers folder beside the test binary, before the game starts.
 */
using System;
using System.IO;
using Xunit;

public class AssignmentsTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void MainAssignmentsListPendingAndFinished()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeMainAssignments");
			Assert.Contains("[panel MainAssignments] Main Assignments", screen);
			Assert.Contains("descriptionTextLabel: Earn $10,000 from actions.\n  statusLabel: In progress\n  name: Money maker", screen);
			// a one-line description leaves the row at its own height
			Assert.Equal(100, game.Active<TableViewCell_MainAssignments>().cellWidget.height);
			// The second tab lists finished quests, fetched with MQuests/finished, and drops the
			// pending one.
			screen = game.Do("call GeneralTopMenuButton#2.ButtonClicked");
			Assert.Contains("name: Welcome to the streets", screen);
			Assert.DoesNotContain("Money maker", screen);
			Assert.NotNull(game.Sent("MQuests/finished"));
		}
	}

	[Fact]
	public void DetailsShowTheQuestAndItsButtonAdvancesIt()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeMainAssignments", "call TableViewCell_MainAssignments#1.CellClicked");
			Assert.Equal("101", game.Sent("MQuests/view").Parameters["qid"]);
			Assert.Contains("tasksInfoLabel: Win 1 fight\n  rewardInfoLabel: $5,000 and 2 diamonds\n  progressInfoLabel: 0 / 1", screen);
			Assert.Contains("actionButtonLabel: Start", screen);
			// The same button starts the quest, and its label then turns to Abandon.
			screen = game.Do("call AssignmentDetails.ActionButtonPushed");
			Assert.Equal("101", game.Sent("MQuests/start").Parameters["qid"]);
			Assert.Contains("statusLabel: In progress", screen);
			Assert.Contains("actionButtonLabel: Abandon", screen);
		}
	}

	// a quest with tasks and progress but no reward: the progress group sits below the tasks, not over them
	[Fact]
	public void ProgressGoesBelowTheTasksWithoutAReward()
	{
		// Reads a canned answer as text so that a field can be cut or swapped before TestGame
		// serves it.
		Func<string, string> answer = file => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "answers", file + ".json"));
		// The main quest loses its reward, and the new quest has its reward swapped for a progress
		// field, so both detail views show tasks and progress with no reward group between them.
		using (var game = new TestGame(("MQuests.view", answer("MQuests.view").Replace("\"reward\": \"$5,000 and 2 diamonds\", ", "")),
			("MQuestsNew.view", answer("MQuestsNew.view").Replace("\"reward\": \"$2,500\",", "\"progress\": \"1 / 5\",")))) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeMainAssignments", "call TableViewCell_MainAssignments#1.CellClicked");
			Assert.Contains("tasksInfoLabel: Win 1 fight\n  progressInfoLabel: 0 / 1", screen);
			AssignmentDetails details = game.Active<AssignmentDetails>();
			// Local y grows upward. A progress y at or below the tasks group's y minus its height
			// means the progress group starts under the tasks.
			Assert.True(details.progressGroup.transform.localPosition.y <= details.tasksGroup.transform.localPosition.y - details.tasksGroup.height);
			screen = game.Do("call PanelsManager.ShowPanel PanelTypeNewAssignments", "call TableViewCell_NewAssignments.CellClicked");
			Assert.Contains("tasksInfoLabel: Take 5 cash actions\n  progressInfoLabel: 1 / 5", screen);
			AssignmentDetailsNew detailsNew = game.Active<AssignmentDetailsNew>();
			Assert.True(detailsNew.progressGroup.transform.localPosition.y <= detailsNew.tasksGroup.transform.localPosition.y - detailsNew.tasksGroup.height);
		}
	}

	[Fact]
	public void NewAssignmentsUseTheirOwnServerClass()
	{
		using (var game = new TestGame()) {
			// The second tab of new assignments has no quests in this answer, so it shows the
			// empty label.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeNewAssignments", "call GeneralTopMenuButton#2.ButtonClicked");
			Assert.Contains("noAssignmentsLabel: No assignments.", screen);
			game.Do("call GeneralTopMenuButton#1.ButtonClicked");
			Assert.Equal(100, game.Active<TableViewCell_NewAssignments>().cellWidget.height);
			screen = game.Do("call TableViewCell_NewAssignments.CellClicked");
			Assert.Equal("501", game.Sent("MQuestsNew/view").Parameters["qid_new"]);
			// The unaltered new quest has no progress field, so no progress label is drawn.
			Assert.DoesNotContain("progressInfoLabel", screen);
			screen = game.Do("call AssignmentDetailsNew.ActionButtonPushed");
			Assert.Equal("501", game.Sent("MQuestsNew/accept").Parameters["qid_new"]);
			// Accepting turns the button into Collect reward.
			Assert.Contains("actionButtonLabel: Collect reward", screen);
		}
	}
}
