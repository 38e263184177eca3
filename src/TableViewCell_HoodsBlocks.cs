/*
 * Row for a hood or block. The subtitle reads name [x/y], plus " - loc" when a loc field exists,
 * and the spy button uses that same field to choose its request.
 */
using System.Collections.Generic;

public class TableViewCell_HoodsBlocks : TableViewCell_General
{
    public override void UpdateCell(JSONObject detObj)
    {
        cellDetails = detObj;
		
        base.UpdateCell(detObj);

        subTitleText.text = GetStringForKey(cellDetails, "name") + " [" + GetStringForKey(cellDetails, "loc_x") + "/" + GetStringForKey(cellDetails, "loc_y") + "]";
		
		if(cellDetails.HasField("loc"))
		{
			 subTitleText.text += " - " + GetStringForKey(cellDetails, "loc");
		}
    }
	
	public void SpyPressed()
	{
		// With loc present it calls spy_block with block_id sent as blocks_id; without it,
		// spy_hood with hood_id sent as hoods_id.
		if(cellDetails.HasField("loc"))
		{
			Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        	serverRequest.Add("blocks_id", GetStringForKey(cellDetails, "block_id"));
        
        	ServerManager.instance.DoRequest(this.gameObject, "MWarsHoodsBlocks", "spy_block", serverRequest);
		}
		else
		{
			Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        	serverRequest.Add("hoods_id", GetStringForKey(cellDetails, "hood_id"));
        
        	ServerManager.instance.DoRequest(this.gameObject, "MWarsHoodsBlocks", "spy_hood", serverRequest);
		}
	}
}
