/*
 * Sets the header label to the "level" string from the cell data, after the base class has handled
 * the update.
 */
using UnityEngine;
using SmartLocalization;

#pragma warning disable 0109

public class TableViewCell_TheActionsEarnRepHeader : TableViewCell_General
{	
	[Header("TableViewCell_TheActionsEarnRepHeader")]
	public UILabel 			actionRankNameLbl;
	
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
    	UpdateLabels();
	}
	
	void UpdateLabels()
	{
		actionRankNameLbl.text = GetStringForKey(cellDetails, "level");
	}
}
