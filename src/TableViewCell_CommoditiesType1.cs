/*
 * Commodity row showing a name. A click marks it selected and notifies its owner only when that
 * owner object is named GrowHousePanel.
 */
using UnityEngine;

public class TableViewCell_CommoditiesType1 : TableViewCell_General
{
    public override void UpdateCell(JSONObject detObj, GameObject parentObj)
    {
        base.UpdateCell(detObj, parentObj);
        
        titleText.text = GetStringForKey(cellDetails, "name");

        cellID = GetStringForKey(cellDetails, "id");
    }

    public void CellClicked()
    {
        cellSelected = true;
        
        if(this.tableOwner.name.Equals("GrowHousePanel"))
        {
            this.tableOwner.SendMessage("NewCommodityHasBeenSelected", this.cellID);
        }
    }
}
