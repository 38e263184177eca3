using UnityEngine;

public class TableViewCell_NewAssignments : TableViewCell_General
{
	[Header("TableViewCell_NewAssignments")]
	public UILabel descriptionTextLabel;
	public UILabel statusLabel;
	public UIWidget cellWidget;

	private const int descriptionBaseHeight = 14;
	
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		// The full description label height is added, not the excess over descriptionBaseHeight,
		// so repeated updates keep growing the cell.
		int descriptionHeight = descriptionTextLabel.height;
		int totalHeight = descriptionHeight;
		cellWidget.height += totalHeight;

		UpdateAssignmentStatusLabel(statusLabel, GetStringForKey(cellDetails, "status"));
	}

	override public void CellClicked()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeNewAssignmentDetails, GetStringForKey(cellDetails, "id"));
	}
}
