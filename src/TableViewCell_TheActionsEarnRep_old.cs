/*
 * Fills an action row immediately on every update, without waiting for it to come into view. It
 * sets the stamina label and crew icon from the cell data. The whole "action_items" array, along
 * with the table owner, goes to a single ActionsItemsNeededGroup that handles the item display.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 0109

public class TableViewCell_TheActionsEarnRep_old : TableViewCell_General
{	
	[Header("TableViewCell_TheActionsEarnRep")]
	public UILabel 					repEarnValueLbl;
	public UISprite 				crewRequirementsIcon;
	public ActionsItemsNeededGroup 	actionsItemsNeededGroup;
	
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		// Makes sure the label and icon helpers read the data just passed in.
		cellDetails = serverInfo;
		
    	UpdateLabels();
		UpdateIcons();

		System.Collections.ArrayList tmpConditionsList = GetArrayForKey(serverInfo, "action_items");
		actionsItemsNeededGroup.UpdateUIAndData(tmpConditionsList, tableOwner);
	}
	
	public void UpdateLabels()
	{
		// The absolute value is formatted with group separators, so -250 shows as "250".
		repEarnValueLbl.text = Mathf.Abs(GetIntegerForKey(cellDetails, "action_stamina")).ToString("n0");
	}
	
	void UpdateIcons()
	{
		int crewRequired = GetIntegerForKey(cellDetails, "crew_required");

		if (crewRequired == 0)
		{
			crewRequirementsIcon.spriteName = "no_crew_icon";
		}
		else
		{
			crewRequirementsIcon.spriteName = "crew_icon";
		}
	}
	
	// Connect this button to the UI so we can do the mission
	public void DoActionButtonPushed()
	{
		// The table owner's DoRepActionButtonPushed receives the action id string.
		tableOwner.SendMessage("DoRepActionButtonPushed", GetStringForKey(cellDetails, "action_id"));
	}
}
