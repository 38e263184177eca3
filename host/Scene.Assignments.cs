// The assignments area in the scene: the main and new assignment lists and their details panels.
// (The pick-one popup, TitleWithSimpleTablePopup, is added by Scene.Items.cs.)
using UnityEngine;

public static partial class Scene
{
	static partial void AddAssignments(GameObject panels, GameObject popups)
	{
		MainAssignmentsPanel main = Add<MainAssignmentsPanel>(panels, "MainAssignments");
		GameObject mainCell = Prefab<TableViewCell_MainAssignments>("MainAssignmentCell");
		// the description labels hold one line, as NGUI sizes them for the answers' short descriptions
		WithServerKey(mainCell.GetComponent<TableViewCell_MainAssignments>().descriptionTextLabel, "description").height = 14;
		AssignmentsList(main.topMenu, main.tableRef, main.noAssignmentsLabel, mainCell);
		NewAssignmentsPanel fresh = Add<NewAssignmentsPanel>(panels, "NewAssignments");
		GameObject newCell = Prefab<TableViewCell_NewAssignments>("NewAssignmentCell");
		WithServerKey(newCell.GetComponent<TableViewCell_NewAssignments>().descriptionTextLabel, "description").height = 14;
		AssignmentsList(fresh.topMenu, fresh.tableRef, fresh.noAssignmentsLabel, newCell);

		AssignmentDetails details = Add<AssignmentDetails>(panels, "AssignmentDetails");
		AssignmentLabels(details, details.descriptionTextLabel, details.tasksGroup, details.tasksInfoLabel, details.rewardGroup, details.rewardInfoLabel, details.progressGroup, details.progressInfoLabel, details.actionButtonLabel, details.actionButton);
		AssignmentDetailsNew detailsNew = Add<AssignmentDetailsNew>(panels, "AssignmentDetailsNew");
		AssignmentLabels(detailsNew, detailsNew.descriptionTextLabel, detailsNew.tasksGroup, detailsNew.tasksInfoLabel, detailsNew.rewardGroup, detailsNew.rewardInfoLabel, detailsNew.progressGroup, detailsNew.progressInfoLabel, detailsNew.actionButtonLabel, detailsNew.actionButton);
	}

	/// <summary>A list panel's top menu, its "no assignments" text, and the table view on tableRef (a scroll view
	/// and panel) with the row prefab showing name and description.</summary>
	static void AssignmentsList(GameObject topMenu, GameObject tableRef, GameObject noData, GameObject cellPrefab)
	{
		TopMenu(topMenu);
		noData.AddComponent<UILabel>().text = "No assignments.";
		tableRef.AddComponent<UIPanel>();
		Link(Table<TableView_MainAssignments>(tableRef, WidgetCell(cellPrefab)), "scrollView", tableRef.AddComponent<UIScrollView>());
		ServerLabel(cellPrefab, "name");
	}

	/// <summary>The details panel's labels filled by UpdatePanel from the quest, each group's label inside its group,
	/// and the action button's label on the button.</summary>
	static void AssignmentLabels(GeneralPanel panel, UILabel description, UIWidget tasks, UILabel tasksInfo, UIWidget reward, UILabel rewardInfo, UIWidget progress, UILabel progressInfo, UILabel buttonLabel, UIButton button)
	{
		ServerLabel(panel.gameObject, "name");
		WithServerKey(description, "description");
		WithServerKey(tasksInfo, "tasks").transform.SetParent(tasks.transform, false);
		WithServerKey(rewardInfo, "reward").transform.SetParent(reward.transform, false);
		WithServerKey(progressInfo, "progress").transform.SetParent(progress.transform, false);
		buttonLabel.transform.SetParent(button.transform, false);
	}

	static UILabel WithServerKey(UILabel label, string serverKey)
	{
		label.gameObject.AddComponent<GeneralLabel>().serverKey = serverKey;
		return label;
	}
}
