/*
 * A row that leaves its display to the base cell and, when clicked, starts a purchase of the
 * product whose id the row holds.
 */
using UnityEngine;

public class TableViewCell_BuyDiamonds : TableViewCell_General  {

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
	}

	public override void CellClicked()
	{
		GameManager.instance.GetComponent<Purchaser>().BuyProductID(GetStringForKey(cellDetails,"id"));
	}

}
