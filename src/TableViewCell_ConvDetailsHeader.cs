/// <summary>
/// A header row that only hands its data to the base cell.
/// </summary>
public class TableViewCell_ConvDetailsHeader : TableViewCell_General
{
	public override void UpdateCell(JSONObject detObj, UnityEngine.GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
	}
}
