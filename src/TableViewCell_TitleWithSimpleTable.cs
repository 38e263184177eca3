using UnityEngine;
using SmartLocalization;

#pragma warning disable 0109

/// <summary>
/// Row that only reports its own data back to the owning table when clicked.
/// </summary>
public class TableViewCell_TitleWithSimpleTable : TableViewCell_General
{	
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
	}

	// Cell clicked, tell the table about the KEY in cellDetails
	public override void CellClicked()
	{	
		// The whole cellDetails object is sent, so the receiver picks the key it needs.
		tableOwner.gameObject.SendMessage("OptionSelected", cellDetails);
	}
}
