/*
 * A header row that only passes its data to the base cell.
 */
using UnityEngine;

public class TableViewCell_ReputationHeader : TableViewCell_General 
{
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
	}
}
