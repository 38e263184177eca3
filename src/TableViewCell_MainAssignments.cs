using UnityEngine;

public class TableViewCell_MainAssignments : TableViewCell_General
{
	[Header("TableViewCell_MainAssignments")]
	public UILabel descriptionTextLabel;
	public UILabel statusLabel;
	public UIWidget cellWidget;

	private const int descriptionBaseHeight = 14;

	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		// The full description label height is added to the cell height; descriptionBaseHeight is
		// not subtracted, so each update keeps growing the cell.
		int descriptionHeight = descriptionTextLabel.height;
		int totalHeight = descriptionHeight;
		cellWidget.height += totalHeight;

		UpdateAssignmentStatusLabel(statusLabel, GetStringForKey(cellDetails, "status"));
	}
	
	override public void CellClicked()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeAssignmentDetails, GetStringForKey(cellDetails, "id"));
	}

}
