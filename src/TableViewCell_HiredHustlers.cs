/*
 * Row describing a hustler hire. After base binding, it writes one sentence into bodyTextLabel
 * from the count, commodity, cash and expiry fields.
 */
using UnityEngine;

public class TableViewCell_HiredHustlers : TableViewCell_General
{
	[Header("TableViewCell_HiredHustlers")]
    public UILabel bodyTextLabel;
    
    public override void UpdateCell(JSONObject serverInfo)
    {
        base.UpdateCell(serverInfo);
		
        UpdateLabels();
    }
    
    void UpdateLabels()
    {
        // These keys contain spaces and must match the server data exactly.
        string message = "You have hired " + GetStringForKey(cellDetails, "No of Hustlers") + " hustlers to sell some of yours " + GetStringForKey(cellDetails, "Commodity Name") + " bags for the amount of $" + GetStringForKey(cellDetails, "Cash") + ". The hustlers will finish their job at " + GetStringForKey(cellDetails, "Expiry Date") + ".";
        
        bodyTextLabel.text = message;
    }
}
