/*
 * Fetches the store's buy categories from the server when the panel refreshes, and fills the child
 * table view with the returned list.
 */
using UnityEngine;

public class BuyDiamonds : GeneralPanel
{
    void Start()
    {
    }

    public override string GetPanelTitle()
    {
        return "Buy Diamonds";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeBuyDiamonds;
    }

    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(gameObject, "MStore", "get_buy_categories");
    }

    public void LoadIAP()
    {
    }

    /// <summary>
    /// Named after the MStore module and get_buy_categories action that UpdateServerInfo requests.
    /// </summary>
    public void MStore_get_buy_categories(JSONObject serverData)
    {
        gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
    }
}
