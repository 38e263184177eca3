using UnityEngine;

public class TableViewCell_UseCommodities : TableViewCell_General {

	public override void UpdateCell (JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo,tableDelegate);	
	}
	
	public override void CellClicked ()
	{//copy all options from cellDetails and make the delegate use it
		// SendMessage requires a receiver by default, so the owner must define OptionSelected.
		tableOwner.gameObject.SendMessage("OptionSelected",cellDetails);
	}
}
