/*
 * Shows the player's pending trades under four tabs: sent and received trades, which the server
 * pages, and sent and received bling trades, which come back whole. The first UpdateServerInfo
 * builds the tab menu, and later calls re-request the active tab. ButtonClicked handles both tab
 * buttons and page buttons, telling them apart by whether the id parses as a number, and
 * MakeServerRequestForActiveMenuID sends the request for the current tab and page. Each response
 * handler stores the page count and passes the rows to UpdateUIForData, which fills the table,
 * rebuilds the page buttons when flagged, or steps back a page.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TradesPending : GeneralPanel {

    [Header ("TradesPending")]
    public GameObject topMenu;

    public GameObject noDataAvailableLabel;
    public GameObject pendingTradesTable;

    public UISlider tableVerticalSlider;
    public GameObject pagesScrolableMenu;

    private int currentPage = 1;
    private int totalPagesNo;

    /// <summary>
    /// Holds the id of the selected tab; "-1" means the tab menu has not been built yet.
    /// </summary>
    private string activeMenuID = "-1";

    /// <summary>
    /// Set when a tab is chosen or a page steps back, and cleared only after the page buttons have
    /// been rebuilt.
    /// </summary>
    private bool pagesMenuReset = false;

    private JSONObject topMenuButtonsList;

    public override string GetPanelTitle() { return "Trades Pending"; }
    public override PanelType GetPanelType() { return PanelType.PanelTypeTradesPending; }

    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        // Returning to the panel reloads the tab and page last shown.
        if (!activeMenuID.Equals("-1"))
        {
            MakeServerRequestForActiveMenuID();
        }
        else
        {
            ConstructTopMenu();
        }
    }

    private void MakeServerRequestForActiveMenuID ()
    {
        Dictionary <string, string> paramsDict = new Dictionary<string, string>();

        // An unknown id, including "-1", sends nothing.
        switch (activeMenuID)
        {
            case "sent":
                paramsDict.Add("pages", currentPage.ToString());
                ServerManager.instance.DoRequest(gameObject, "MUsers", "pending_sent_trades_unity_pagination", paramsDict);
                break;
            case "received":
                paramsDict.Add("pages", currentPage.ToString());
                ServerManager.instance.DoRequest(gameObject, "MUsers", "pending_received_trades_unity_pagination", paramsDict);
                break;
            case "bling_sent":
                // The bling requests carry no page parameter.
                ServerManager.instance.DoRequest(gameObject, "MBling_Unity", "pending_sent_trades");
                break;
            case "bling_received":
                ServerManager.instance.DoRequest(gameObject, "MBling_Unity", "pending_received_trades");
                break;
            default:
                break;
        }
    }

    ///Response from Server
    private void MUsers_pending_sent_trades_unity_pagination(JSONObject serverData)
    {
        totalPagesNo = GetIntegerForKey(serverData, "total_pages");
        // The paged responses keep their rows under "list".
        UpdateUIForData(serverData.GetField("list"));
    }
    private void MUsers_pending_received_trades_unity_pagination(JSONObject serverData)
    {
        totalPagesNo = GetIntegerForKey(serverData, "total_pages");
        UpdateUIForData(serverData.GetField("list"));
    }
    private void MBling_Unity_pending_sent_trades(JSONObject serverData)
    {
        // The bling responses are the row array itself with no page count, so the page menu stays
        // hidden.
        totalPagesNo = 0;
        UpdateUIForData(serverData);
    }
    private void MBling_Unity_pending_received_trades(JSONObject serverData)
    {
        totalPagesNo = 0;
        UpdateUIForData(serverData);
    }

    /// <summary>
    /// An empty or null list on page 1 shows the no-data label and hides both the table and the pages menu.
    /// </summary>
    private void UpdateUIForData (JSONObject serverData)
    {
        if (serverData.list != null && serverData.list.Count > 0)
        {
            pendingTradesTable.SetActive(true);
            noDataAvailableLabel.SetActive(false);
            // The tab id is passed as the cell type, so each tab can lay its rows out differently.
            gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRefAndCellType(serverData.list, gameObject, activeMenuID);
            tableVerticalSlider.value = 0f;

            if (totalPagesNo == 0)
            {
                ///hide pages menu
                pagesScrolableMenu.SetActive(false);
            }
            else
            {
                pagesScrolableMenu.SetActive(true);
                // The page buttons are left as they are when only the page changed.
                if (pagesMenuReset == true)
                {
                    ///reconstruct menu pages
                    ConstructThePagesMenu(totalPagesNo);
                    pagesMenuReset = false;
                }
            }
        }
        else if (currentPage > 1)
        {
            // The last row of a later page went: show the page before, with the pager rebuilt.
            currentPage--;
            pagesMenuReset = true;
            MakeServerRequestForActiveMenuID();
        }
        else
        {
            pendingTradesTable.SetActive(false);
            noDataAvailableLabel.SetActive(true);
            pagesScrolableMenu.SetActive(false);
        }
    }

    private void ConstructTopMenu ()
    {
        JSONObject topDataDict = new JSONObject(JSONObject.Type.OBJECT);
        topDataDict.AddField("id", "sent");
        topDataDict.AddField("title", "Sent");
        JSONObject midDataDict = new JSONObject(JSONObject.Type.OBJECT);
        midDataDict.AddField("id", "received");
        midDataDict.AddField("title", "Received");

        JSONObject bottomMidDataDict = new JSONObject(JSONObject.Type.OBJECT);
        bottomMidDataDict.AddField("id", "bling_sent");
        bottomMidDataDict.AddField("title", "Bling Sent");
        JSONObject bottomDataDict = new JSONObject(JSONObject.Type.OBJECT);
        bottomDataDict.AddField("id", "bling_received");
        bottomDataDict.AddField("title", "Bling Received");

        topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
        topMenuButtonsList.Add(topDataDict);
        topMenuButtonsList.Add(midDataDict);
        topMenuButtonsList.Add(bottomMidDataDict);
        topMenuButtonsList.Add(bottomDataDict);

        topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuButtonsList, gameObject);
        // Selects the Sent tab first.
        topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
    }

    public void ButtonClicked(string typeID)
    {
        int buttonID = 0;
        // Page buttons have numeric ids such as "2" and change only the page. Tab ids such as
        // "sent" fail to parse, so they switch the tab, start at page 1 and flag the pager for
        // rebuild.
        if (Int32.TryParse(typeID, out buttonID))
        {
            currentPage = buttonID;
        }
        else
        {
            currentPage = 1;
            activeMenuID = typeID;
            ///we need to reset table and pagination widget
            pagesMenuReset = true;
        }
        MakeServerRequestForActiveMenuID();
    }

    private void ConstructThePagesMenu (int pagesNo)
    {
        JSONObject pageButtonsList = new JSONObject(JSONObject.Type.ARRAY);
        for (var i=1; i<=pagesNo; i++)
        {
            JSONObject dataDict = new JSONObject(JSONObject.Type.OBJECT);
            dataDict.AddField("id", i.ToString());
            dataDict.AddField("title", i.ToString());
            pageButtonsList.Add(dataDict);
        }
        pagesScrolableMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(pageButtonsList, gameObject);

        // Selects the current page's button, or the last one when the page lies past the count;
        // e.g. page 4 with 3 pages selects index 2.
        if (currentPage <= totalPagesNo)
        {
            pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(currentPage-1);
        }
        else
        {
            pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(totalPagesNo-1);
        }
    }
}
