/*
 * Lists rare bling items: loading sends the "rare" request and its reply fills the child table
 * view, passing this panel's object as the owner so rows can refer back to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RareBlingPanel : GeneralPanel
{
    public override string GetPanelTitle()
    {
        return "Rare Bling";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeRareBling;
    }
    
    public override void UpdateServerInfo (bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MBling_Unity", "rare", null, string.Empty, true);
    }
    
    public void MBling_Unity_rare(JSONObject serverData)
    {
        this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, this.gameObject);
    }
    
    private void DoTrade(Dictionary<string, string> serverRequestDict)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MBling_Unity", "send_trade", serverRequestDict, string.Empty, true);
    }
    /// <summary>
    /// After a trade reply the rare list is requested again so it reflects the trade.
    /// </summary>
    private void MBling_Unity_send_trade(JSONObject serverData)
    {
        this.UpdateServerInfo(false);
    }
    
}
