/*
 * A PVP group header row. When group_name is present, the title reads "Group: " and the name;
 * otherwise it shows a title and a date. ShowAttacksLog passes group_no to the owner's
 * PVP_Competition_Panel.
 */
using UnityEngine;

public class TableViewCell_PVPGroupTitle : TableViewCell_General {
	
	public UILabel title2Text;

	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		// When group_name is present, title2Text is left as it was.
		if (cellDetails.HasField("group_name")) {
			titleText.text = "Group: "+GetStringForKey(cellDetails,"group_name");
		} else {
			titleText.text = GetStringForKey(cellDetails,"title");
			title2Text.text = GetStringForKey(cellDetails,"date");
		}
	}
	
	public void ShowAttacksLog()
	{
		tableOwner.GetComponent<PVP_Competition_Panel>().ShowAttacksLog(GetStringForKey(cellDetails,"group_no"));
	}
}
