/*
 * Lists the threads of one forum topic, page by page, and lets the player start or delete a
 * thread. RefreshDataForValues takes the topic "id" and "forum_type" from its caller, returns to
 * page 1 with the page menu marked for rebuild, and requests that page.
 * MDiscussion_get_threads_4topics_with_pages_new then fills the table, with each row tagged with
 * the forum type. Posting or deleting a thread reloads from page 1 through the same path. Row
 * clicks go up to the delegate object set by SetDelegateRef, and page buttons call ButtonClicked
 * to load another page with the existing menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ForumThreads : GeneralScript, IPopup {

    [Header("ForumThreads")]
    public GameObject threadsTableGO;
    public GameObject noDataFoundLabelGO;
    public GameObject pagesScrolableMenu;

    public GameObject postThreadAndPaginationWidget;
    public UISlider tableScrollBar;
    public UISlider tableVerticalSlider;

    private GameObject delegateReference;
    private Dictionary<string, string> receivedValuesData;
    /// <summary>
    /// Parsed from the caller's "forum_type" and copied into every row, so each cell knows its
    /// forum.
    /// </summary>
    private ForumType forumType;

    private int totalPagesNo;
    private bool pagesMenuReset;
    private string activePageID = "1";

    public void RefreshDataForValues(Dictionary<string, string> valuesData)
    {
        receivedValuesData = valuesData;
        forumType = (ForumType)StringToInt(receivedValuesData["forum_type"]);
        activePageID = "1";
        pagesMenuReset = true;
        GetDataFromServer();
    }

    public void SetDelegateRef(GameObject newDelegateRef)
    {
        delegateReference = newDelegateRef;
    }

    private void GetDataFromServer ()
    {
        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
        paramsDict.Add("topics_id", receivedValuesData["id"]);
        paramsDict.Add("pages", activePageID);
        paramsDict.Add("unity", "1");

        ServerManager.instance.DoRequest(gameObject, "MDiscussion", "get_threads_4topics_with_pages_new", paramsDict);
    }

    public void MDiscussion_get_threads_4topics_with_pages_new(JSONObject serverData)
    {
        if (GetListForKey(serverData, "list").Count > 0)
        {
            postThreadAndPaginationWidget.SetActive(true);

            threadsTableGO.SetActive(true);
            noDataFoundLabelGO.SetActive(false);
            List<JSONObject> dataList = AddForumTypeForEachTableCellData(GetListForKey(serverData, "list"));
            gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(dataList, gameObject);
            // Both sliders go back to 0, so a new page starts at the top.
            tableVerticalSlider.value = 0f;

            int tablePagesNo = GetIntegerForKey(serverData, "total_pages");
            if (tablePagesNo == 0)
            {
                ///hide pages menu
                pagesScrolableMenu.SetActive(false);
                totalPagesNo = 0;
            }
            else
            {
                pagesScrolableMenu.SetActive(true);
                // Rebuilds the buttons when the count changes or after a fresh load; a plain page
                // change keeps them.
                if (totalPagesNo != tablePagesNo || pagesMenuReset == true)
                {
                    totalPagesNo = tablePagesNo;
                    ///no of pages changed or page menu reseted, so reload it
                    ConstructThePagesMenu(totalPagesNo);
                }
            }
            tableScrollBar.value = 0f;
        }
        else
        {
            // The post-thread widget stays visible when the topic has no threads, so a first
            // thread can still be started; only the table and the page menu are hidden.
            postThreadAndPaginationWidget.SetActive(true);

            threadsTableGO.SetActive(false);
            noDataFoundLabelGO.SetActive(true);
            pagesScrolableMenu.SetActive(false);
            totalPagesNo = 0;
        }
        // Cleared after every response, so only the first response after RefreshDataForValues
        // forces a rebuild.
        pagesMenuReset = false;
    }

    private void DoPostNewThread(Dictionary<string, string> serverRequest)
    {
        ServerManager.instance.DoRequest(gameObject, "MDiscussion", "post_thread", serverRequest);
    }
    public void MDiscussion_post_thread(JSONObject serverData)
    {
        // Reloads from page 1 with the same topic data, which rebuilds the page menu for the new
        // count.
        RefreshDataForValues(receivedValuesData);
    }

    private void DoDeleteThread(Dictionary<string, string> serverRequest)
    {
        ServerManager.instance.DoRequest(gameObject, "MDiscussion", "delete_thread", serverRequest);
    }
    public void MDiscussion_delete_thread(JSONObject serverData)
    {
        RefreshDataForValues(receivedValuesData);
    }

    ///construct the pages menu from raw data
    private void ConstructThePagesMenu(int pagesNo)
    {
        JSONObject topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
        for (var i=1; i<=pagesNo; i++)
        {
            JSONObject dataDict = new JSONObject(JSONObject.Type.OBJECT);
            dataDict.AddField("id", i.ToString());
            dataDict.AddField("title", i.ToString());
            topMenuButtonsList.Add(dataDict);
        }
        pagesScrolableMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuButtonsList, gameObject);

        // Selects the active page's button, clamped to the last page when the count shrank; e.g.
        // active "4" with 2 pages selects index 1.
        if (Convert.ToInt32(activePageID) <= totalPagesNo)
        {
            pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(Convert.ToInt32(activePageID)-1);
        }
        else
        {
            pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(totalPagesNo-1);
        }
    }

    public void ButtonClicked(string typeID)
    {
        if (!IsNullOrEmpty(typeID))
        {
            // Changes page without touching pagesMenuReset, so the menu is rebuilt only if the
            // server reports a different page count.
            activePageID = typeID;
            GetDataFromServer();
        }
    }

    /// sent from childs
    public void ThreadCellClicked (Dictionary<string, string> sunbpanelSentData)
    {
        // The delegate receives the clicked row's data by SendMessage; GameGeneralForum's
        // ThreadCellHasBeenClicked is a receiver with this name.
        delegateReference.SendMessage("ThreadCellHasBeenClicked", sunbpanelSentData);
    }
    public void DeleteForumThread (Dictionary<string, string> sunbpanelSentData)
    {
        // The row's dictionary is sent unchanged as the delete_thread request.
        DoDeleteThread(sunbpanelSentData);
    }

    public void PostThreadButtonPushed ()
    {
        ForumPostThreadPopup popup = (ForumPostThreadPopup)(PanelsManager.instance.ShowPopup(PopupType.PopupTypeForumPostThread, string.Empty, "post_thread", "OK", "Cancel", "Result"));
        popup.popupInterface = this;
    }

    private List<JSONObject> AddForumTypeForEachTableCellData (List<JSONObject> serverDataList)
    {
        List<JSONObject> dataList = new List<JSONObject>();
        int convertForumType = (int)forumType;
        for (int i=0; i<serverDataList.Count; i++)
        {
            JSONObject dataDict = serverDataList[i];
            // Adds the field to the server's own JSONObjects, so the returned list holds those
            // same objects, not copies.
            dataDict.AddField("forum_type", convertForumType.ToString());
            dataList.Add(dataDict);
        }
        return dataList;
    }

    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if (okClicked)
        {
            if (sender.identifier == "post_thread")
            {
                // The popup's fields get the topic id before they are sent as post_thread.
                paramsDict.Add("topics_id", receivedValuesData["id"]);
                DoPostNewThread(paramsDict);
            }
        }
    }
}
