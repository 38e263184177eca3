/*
 * Splits one category's server data between two child widgets: the "current_bling" part goes to
 * the owned-item subgroup and the "next_bling" part to the next-purchase subgroup, each told the
 * category and the object that receives buy or sell requests.
 */
using UnityEngine;

public class BlingUpgradesGroup : GeneralScript
{
	[Header("BlingUpgradesGroup")]
    public GameObject currentSubgroup;
    public GameObject nextSubgroup;
    
	public void UpdateGroupForData(JSONObject dataJSONObject, BlingUpgratesType blingType, GameObject newDelegateRef)
    {
        this.currentSubgroup.GetComponent<BlingUpgradesSubGroupCurrent>().UpdateSubGroupForData(dataJSONObject["current_bling"], blingType, newDelegateRef);
        this.nextSubgroup.GetComponent<BlingUpgradesSubGroupNext>().UpdateSubGroupForData(dataJSONObject["next_bling"], blingType, newDelegateRef);
    }
}
