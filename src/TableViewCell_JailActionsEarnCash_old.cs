/*
 * Fills a jail-action row with the same cash range and crew icon as the newer cell. It hands the
 * raw item and commodity arrays, together with the table owner, to one ActionsItemsNeededGroup,
 * and handles no popups or image downloads itself.
 */
using UnityEngine;
using System.Collections;

public class TableViewCell_JailActionsEarnCash_old : TableViewCell_General
{
	[Header("TableViewCell_JailActionsEarnCash")]
	public UILabel cashEarningMargineLbl;

	public UISprite crewRequirementsIcon;

	public ActionsItemsNeededGroup actionsItemsNeededGroup;

	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		cellDetails = serverInfo;
		UpdateLabels();
		UpdateIcons();
		ArrayList itemList = GetArrayForKey(serverInfo, "action_items");
		ArrayList commodityList = GetArrayForKey(serverInfo, "action_commodities");
		// The group receives the table owner rather than this cell, so anything it sends goes
		// straight to the table.
		actionsItemsNeededGroup.UpdateUIAndData(itemList, commodityList, tableOwner);
	}
	
	private void UpdateLabels()
	{
		int cashEarning = GetIntegerForKey(cellDetails, "action_cash");
		
		// Same 70% to 130% range with truncation: 1000 gives 700 to 1300.
		int cashEarningMin = (int)((float) cashEarning * 0.7F);
		int cashEarningMax = (int)((float) cashEarning * 1.3F);

		cashEarningMargineLbl.text = "$" + cashEarningMin.ToString("n0") + " - $" + cashEarningMax.ToString("n0");
	}

	private void UpdateIcons()
	{
		int crewRequired = GetIntegerForKey(cellDetails, "crew_required");
		if(crewRequired == 0)
		{
			crewRequirementsIcon.spriteName = "no_crew_icon";
		}
		else
		{
			crewRequirementsIcon.spriteName = "crew_icon";
		}
	}

	public void DoActionButtonPushed()
	{
		tableOwner.SendMessage("DoJailActionButtonPushed", GetStringForKey(cellDetails, "action_id"));
	}
}
