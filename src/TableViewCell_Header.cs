/// <summary>
/// Header row showing only "title", skipping the base binding entirely.
/// </summary>
public class TableViewCell_Header : TableViewCell_General
{
	public override void UpdateCell(JSONObject serverInfo)
	{
		titleText.text = GetStringForKey(serverInfo, "title");
	}
}
