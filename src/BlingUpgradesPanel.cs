/*
 * Drives the bling upgrades screen: the load reply is one object whose keys each hold one
 * category's data, and each configured group gets the data under its own key. Subgroups report
 * confirmed purchases and sales back by calling BuyButtonPushed or SellButtonPushed by name on
 * this panel's object with a bling id. The panel sends that id to the server and, on the reply,
 * reloads so every group shows the new state.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlingUpgradesPanel : GeneralPanel
{
	[Header("BlingUpgradesPanel")]
    public BlingUpgradeGroupAttributes[] blingUpgradeGroupList;
    
    public override string GetPanelTitle()
    {
        return "Bling Upgrades";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeBlingUpgrades;
    }
    
    public override void UpdateServerInfo (bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MBling_Unity", "index", null, string.Empty, true);
    }
    
    /// <summary>
    /// The base panel update runs on the reply first, then each group is refilled.
    /// </summary>
    public void MBling_Unity_index(JSONObject serverData)
    {
        this.UpdatePanel(serverData);
        this.UpdateGroups(serverData);
    }
    
    private void DoBuy(Dictionary<string, string> serverRequestDict)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MBling_Unity", "buy", serverRequestDict, string.Empty, true);
    }
    /// <summary>
    /// The buy reply is not read; the panel reloads so current and next items come from the server
    /// again.
    /// </summary>
    public void MBling_Unity_buy(JSONObject serverData)
    {
        this.UpdateServerInfo(false);
    }
    
    private void DoSell(Dictionary<string, string> serverRequestDict)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MBling_Unity", "sell", serverRequestDict, string.Empty, true);
    }
    public void MBling_Unity_sell(JSONObject serverData)
    {
        this.UpdateServerInfo(false);
    }
    
    /// <summary>
    /// Each group reads only the part of the reply under its own server key, in inspector order.
    /// </summary>
    private void UpdateGroups(JSONObject serverData)
    {
        for(int i = 0 ;i < this.blingUpgradeGroupList.Length; i++)
        {
            BlingUpgradeGroupAttributes tmpItem = this.blingUpgradeGroupList[i];
            JSONObject tmpDataJSONObject = serverData[tmpItem.GetServerKey()];
            
            tmpItem.UpdateGroupForData(tmpDataJSONObject, this.gameObject);
        }
    }
    
    public void BuyButtonPushed(string blingID)
    {
        Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
        requestDictionary.Add("bling_id", blingID);
        
        this.DoBuy(requestDictionary);
    }
    
    public void SellButtonPushed(string blingID)
    {
        Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
        requestDictionary.Add("bling_id", blingID);
        
        this.DoSell(requestDictionary);
    }
    
#region BlingUpgradeGroupAttributes
    [System.Serializable]
    public class BlingUpgradeGroupAttributes
    {
        public GameObject blingUpgradeGroup;
        public string serverKey;
        public BlingUpgratesType blingUpgratesType;
        
        public string GetServerKey()
        {
            return this.serverKey;
        }
        
        public void UpdateGroupForData(JSONObject dataJSONObject, GameObject delegateRef)
        {
            this.blingUpgradeGroup.GetComponent<BlingUpgradesGroup>().UpdateGroupForData(dataJSONObject, this.blingUpgratesType, delegateRef);
        }
    }
#endregion
}
