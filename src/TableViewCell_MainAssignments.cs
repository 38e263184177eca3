using UnityEngine;

public class TableViewCell_MainAssignments : TableViewCell_General
{
	[Header("TableViewCell_MainAssignments")]
	public UILabel descriptionTextLabel;
	public UILabel statusLabel;
	public UIWidget cellWidget;

	private const int descriptionBaseHeight = 14;
	private int addedHeight = 0;

	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		// The cell grows by how far the description goes beyond descriptionBaseHeight; a later
		// update applies only the change from the height it added before.
		int descriptionHeight = descriptionTextLabel.height;
		int totalHeight = descriptionHeight - descriptionBaseHeight;
		cellWidget.height += totalHeight - addedHeight;
		addedHeight = totalHeight;

		UpdateAssignmentStatusLabel(statusLabel, GetStringForKey(cellDetails, "status"));
	}
	
	override public void CellClicked()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeAssignmentDetails, GetStringForKey(cellDetails, "id"));
	}

}
