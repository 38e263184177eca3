/*
 * Header row whose update only runs the base cell update and reads no fields of its own.
 */
using UnityEngine;

public class TableViewCell_MyCrewInvSentHeader : TableViewCell_General
{	
	#region Table View Cell functions
	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell (detObj, parentObj);
	}
	#endregion
}
