/*
 * Shows the details of one quest. UpdateServerInfo stores the quest id and requests
 * "MQuests"/"view". MQuests_view takes the "quest" object from the reply, fills the shared panel
 * fields, sets the status label, lays out the tasks, reward and progress groups in a vertical
 * stack under the description, and sets up one action button. The layout calls must run in that
 * order, since each group reads the active state, position and height of the groups above it. The
 * button sends the event named in the reply, and MQuest_Event reloads the quest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssignmentDetails : GeneralPanel {
	
	[Header("AssignmentDetails")]
    public UILabel statusLabel;
    public UILabel descriptionTextLabel;
    
    public UIButton actionButton;
    public UILabel actionButtonLabel;

    public int defaultInfoTextHeight;
    public int deltaHeightBetweenGroups;
    public int defaultGroupHeight;

    [Header("Task Group")]
    public UIWidget tasksGroup;
    public UILabel tasksInfoLabel;

    [Header("Reward Group")]
    public UIWidget rewardGroup;
    public UILabel rewardInfoLabel;

    [Header("Progress Group")]
    public UIWidget progressGroup;
    public UILabel progressInfoLabel;

	JSONObject panelDataJSONObject;	
	ArrayList buttonsList;
	JSONObject buttonsDataJSONObject;

	string assignmentID;

	public override string GetPanelTitle()
	{
		return "Details";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeAssignmentDetails;
	}
	
	public override void UpdateServerInfo(string newQuestID)
	{	
		assignmentID = newQuestID;
		
		Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
		parametersDictionary.Add("qid", assignmentID);
		
		ServerManager.instance.DoRequest(gameObject, "MQuests", "view", parametersDictionary);
	}

	public void MQuests_view(JSONObject serverData)
	{
		panelDataJSONObject = serverData["quest"];

		UpdatePanel(panelDataJSONObject);

		// Stored here because UpdateButtons and, later, ActionButtonPushed read the button list
		// from this reply.
		buttonsList = GetArrayForKey(panelDataJSONObject, "buttons");
		
		UpdateStatusLabel();
		UpdateTasksGroup();
		UpdateRewardGroup();
		UpdateProgressGroup();
		UpdateButtons();
	}

	void UpdateStatusLabel()
	{
		UpdateAssignmentStatusLabel(statusLabel, GetStringForKey(panelDataJSONObject, "status"));
	}

	void UpdateTasksGroup()
	{
		if (panelDataJSONObject["tasks"])
		{
			tasksGroup.gameObject.SetActive(true);
			
			int newHeight = tasksInfoLabel.height;
			// The group grows by however much the info label exceeds its default height. For
			// example, group 200, default text 50 and label 80 give 230.
			tasksGroup.height = defaultGroupHeight + (newHeight - defaultInfoTextHeight);
			
			Vector3 newPosition = descriptionTextLabel.transform.localPosition;
			// Places the group below the description by the description's height plus the
			// configured gap.
			newPosition.y -= descriptionTextLabel.height + deltaHeightBetweenGroups;
			tasksGroup.transform.localPosition = newPosition;
		}
		else			
		{
			tasksGroup.gameObject.SetActive(false);
		}
	}
	
	void UpdateRewardGroup()
	{
		if (panelDataJSONObject["reward"])
		{
			rewardGroup.gameObject.SetActive(true);
			
			int newHeight = rewardInfoLabel.height;
			rewardGroup.height = defaultGroupHeight + (newHeight - defaultInfoTextHeight);
			
			// tasksGroup's position is recalculated only while tasks are shown. When tasks are
			// hidden it keeps its last position, and the reward group takes that position.
			if (!tasksGroup.gameObject.activeSelf)	// don't have tasks 
			{
				rewardGroup.transform.localPosition = tasksGroup.transform.localPosition;
			}
			else // have tasks
			{
				Vector3 newPosition = tasksGroup.transform.localPosition;
				newPosition.y -= tasksGroup.height + deltaHeightBetweenGroups;
				rewardGroup.transform.localPosition = newPosition;
			}
		}
		else			
		{
			rewardGroup.gameObject.SetActive(false);
		}
	}
	
	void UpdateProgressGroup()
	{
		if (panelDataJSONObject["progress"])
		{
			progressGroup.gameObject.SetActive(true);
			
			int newHeight = progressInfoLabel.height;
			progressGroup.height = defaultGroupHeight + (newHeight - defaultInfoTextHeight);
			
			if (!rewardGroup.gameObject.activeSelf)	// don't have reward
			{
				// Takes the reward slot, below the tasks; if tasks are not shown either, it takes the
				// tasks slot.
				Vector3 newPosition = tasksGroup.transform.localPosition;
				newPosition.y -= tasksGroup.height + deltaHeightBetweenGroups;
				progressGroup.transform.localPosition = newPosition;

				if (!tasksGroup.gameObject.activeSelf)	// don't have tasks
				{
					// Overrides the position set just above when the tasks are hidden as well.
					progressGroup.transform.localPosition = tasksGroup.transform.localPosition;
				}
			}
			else // have reward
			{
				Vector3 newPosition = rewardGroup.transform.localPosition;
				newPosition.y -= rewardGroup.height + deltaHeightBetweenGroups;
				progressGroup.transform.localPosition = newPosition;
			}
		}
		else			
		{
			progressGroup.gameObject.SetActive(false);
		}
	}

	void UpdateButtons()
	{
		// Only the first button entry is used; any further entries are ignored.
		if(buttonsList.Count > 0)
		{
			actionButton.gameObject.SetActive(true);
			buttonsDataJSONObject = buttonsList[0] as JSONObject;
			actionButtonLabel.text = GetStringForKey(buttonsDataJSONObject, "label");
		}
		else
		{
			actionButton.gameObject.SetActive(false);
		}
	}

	public void ActionButtonPushed()
	{
		string eventName = GetStringForKey(buttonsDataJSONObject, "event");
		
		Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
		parametersDictionary.Add("qid", assignmentID);
		
		// The callback name is given explicitly because the action name varies with the button's
		// event, so every event reply lands in MQuest_Event.
		ServerManager.instance.DoRequest(gameObject, "MQuests", eventName, parametersDictionary, "MQuest_Event");
	}

	// generic parser method for assignments
	public void MQuest_Event(JSONObject serverData)
	{
		// Re-requests the same quest so the panel shows its state after the event.
		UpdateServerInfo(assignmentID);
	}
}
