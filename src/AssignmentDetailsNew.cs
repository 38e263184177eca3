/*
 * Shows the details of one quest through the "MQuestsNew" controller, keyed by the "qid_new"
 * parameter. The "view" reply is handled by MQuestsNew_view, which keeps the "quest" object,
 * updates the shared panel fields and then runs the status, tasks, reward, progress and button
 * steps. Those steps must stay in order because each group is positioned from the state of the
 * groups above it. The action button fires the event named by the first button entry, and its
 * reply triggers a reload of the same quest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssignmentDetailsNew : GeneralPanel {
	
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
		return PanelType.PanelTypeNewAssignmentDetails;
	}
	
	public override void UpdateServerInfo(string newQuestID)
	{	
		assignmentID = newQuestID;
		
		Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
		parametersDictionary.Add("qid_new", assignmentID);
		
		ServerManager.instance.DoRequest(gameObject, "MQuestsNew", "view", parametersDictionary);
	}
	
	public void MQuestsNew_view(JSONObject serverData)
	{
		panelDataJSONObject = serverData["quest"];
		
		UpdatePanel(panelDataJSONObject);
		
		// Kept in a field because both UpdateButtons and ActionButtonPushed depend on this list
		// from the latest reply.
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
			// Height follows the info label's growth over its default height. For example, default
			// group 200, default text 50 and label 120 give 270.
			tasksGroup.height = defaultGroupHeight + (newHeight - defaultInfoTextHeight);
			
			Vector3 newPosition = descriptionTextLabel.transform.localPosition;
			newPosition.y -= descriptionTextLabel.height + deltaHeightBetweenGroups;
			// Stacks the tasks group under the description, leaving deltaHeightBetweenGroups
			// between them.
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
			
			// A hidden tasks group is not repositioned, so the reward group here inherits whatever
			// position tasksGroup last had.
			if (!tasksGroup.gameObject.activeSelf)	// don't have tasks 
			{
				rewardGroup.transform.localPosition = tasksGroup.transform.localPosition;
			}
			else // have tasks
			{
				Vector3 newPosition = tasksGroup.transform.localPosition;
				// Below the tasks: the tasks group's y minus its current height and the gap.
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
					// When neither tasks nor reward are shown, this replaces the position computed
					// just above with the tasks slot itself.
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
		// The panel shows at most one action button, built from the first entry.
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
		parametersDictionary.Add("qid_new", assignmentID);
		
		// The reply for any event goes to MQuestNew_Event rather than to a method named after the
		// event.
		ServerManager.instance.DoRequest(gameObject, "MQuestsNew", eventName, parametersDictionary, "MQuestNew_Event");
	}
	
	// generic parser method for assignments
	public void MQuestNew_Event(JSONObject serverData)
	{
		// Reloads the quest with the stored id so the new status and button appear.
		UpdateServerInfo(assignmentID);
	}
}
