/*
 * Loads the attacks log from the server and shows it in a table. The log is scoped either to one
 * hood or block, or left unfiltered with a search bar. UpdateServerInfo picks the scope from the
 * incoming JSON and sends get_attacks_log_unity. The matching response handler fills the child
 * GeneralTableView and toggles the no-data label. In the unfiltered view, the three integer
 * filters set by the TypeNOptionM methods are sent together when SearchPressed runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttacksLogPanel : GeneralPanel {
    public GameObject TopSearchBar;
    public UIPanel ScrollViewTable;
    public GameObject noDataLbl;
    /// <summary>
    /// Filter values 0, 1 or 2, each starting at 0; they keep the last pick between searches and go
    /// out as type, won_fights and my_fights.
    /// </summary>
    private int type1 = 0;
    private int type2 = 0;
    private int type3 = 0;

	void Start () {


		
	}

	public override string GetPanelTitle(){
        return "Attacks Log";
    }
	
	public override PanelType GetPanelType(){
        return PanelType.PanelTypeCartelWarsAttacksLog;
    }

    private void ShowSearchBar(bool show)
    {
        if (show)
        {
            TopSearchBar.SetActive(true);
            // The table's top anchor moves to -106 while the bar is visible and back to 0 when
            // hidden, so the table's top edge follows the bar.
            ScrollViewTable.topAnchor.absolute = -106;
        }
        else
        {
            TopSearchBar.SetActive(false);
            ScrollViewTable.topAnchor.absolute = 0;
        }
    }


    public override void UpdateServerInfo(JSONObject jsonData = null)
    {
        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
        // hood_id is checked first, so JSON carrying both ids is scoped to the hood; with neither
        // id the request goes out with a null parameter set and the search bar is shown.
        if (jsonData.HasField("hood_id"))
        {
            paramsDict.Add("hoods_id", GetStringForKey(jsonData, "hood_id"));
            ShowSearchBar(false);
        }
        else if (jsonData.HasField("block_id"))
        {
            paramsDict.Add("blocks_id", GetStringForKey(jsonData, "block_id"));
            ShowSearchBar(false);
        }
        else
        {
            paramsDict = null;
            ShowSearchBar(true);
        }
        ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "get_attacks_log_unity", paramsDict);
    }

    public void MWarsHoodsBlocks_get_attacks_log_unity(JSONObject serverData)
    {
        // The table is refreshed even when the list is null or empty; only the no-data label
        // depends on the count.
        gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
        if (serverData.list != null && serverData.list.Count > 0)
        {
            noDataLbl.SetActive(false);
        }
        else
        {
            noDataLbl.SetActive(true);
        }
    }

    public void SearchPressed()
    {
        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
        paramsDict.Add("type", type1.ToString());
        paramsDict.Add("won_fights", type2.ToString());
        paramsDict.Add("my_fights", type3.ToString());
        // No hood or block id is sent here, so a search always runs over the unscoped log with the
        // three current filter values.
        ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "get_attacks_log_unity", paramsDict);
    }


    public void Type1Option0()
    {
        type1 = 0;
    }

    public void Type1Option1()
    {
        type1 = 1;
    }

    public void Type1Option2()
    {
        type1 = 2;
    }

    public void Type2Option0()
    {
        type2 = 0;
    }

    public void Type2Option1()
    {
        type2 = 1;
    }

    public void Type2Option2()
    {
        type2 = 2;
    }

    public void Type3Option0()
    {
        type3 = 0;
    }

    public void Type3Option1()
    {
        type3 = 1;
    }

    public void Type3Option2()
    {
        type3 = 2;
    }
}
