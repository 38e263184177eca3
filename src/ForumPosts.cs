/*
 * Shows the posts of one forum thread a page at a time and lets the player reply. A caller passes
 * a dictionary whose "id" is the thread, and RefreshDataForValues stores it. Every load goes
 * through InternalRefreshDataForValues, which records the page, scroll position and menu-reset
 * flag before GetDataFromServer asks for that page. The response lands in
 * MDiscussion_get_posts_4thread_with_pages_new, which fills the table, rebuilds the page buttons
 * when needed and restores the scroll bar. A page button loads another page and keeps the menu,
 * and a confirmed reply popup posts the text and reloads the last page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ForumPosts : GeneralScript, IPopup {

    [Header("ForumPosts")]
    public GameObject postsTableGO;
    public GameObject noDataFoundLabelGO;
    public GameObject pagesScrolableMenu;

    public GameObject replyAndPaginationWidget;
    public UISlider tableScrollBar;

    private GameObject delegateReference;
    private Dictionary<string, string> receivedValuesData;

    private int totalPagesNo;
    private bool pagesMenuReset;
    /// <summary>
    /// Scroll position applied after the next response: 0 on a fresh load or a page change, 1 after
    /// a reply.
    /// </summary>
    private int activeTableScrollBarValue;
    private string activePageID = "1";

    public void RefreshDataForValues(Dictionary<string, string> valuesData)
    {
        // Kept for the life of the view, because every later request and reply reads its "id"
        // again.
        receivedValuesData = valuesData;
        InternalRefreshDataForValues(0, "1", true);
    }

    private void InternalRefreshDataForValues (int scrollBarValue, string activePage, bool resetPageMenu)
    {
        activeTableScrollBarValue = scrollBarValue;
        activePageID = activePage;
        pagesMenuReset = resetPageMenu;
        GetDataFromServer();
    }

    public void SetDelegateRef(GameObject newDelegateRef)
    {
        delegateReference = newDelegateRef;
    }

    private void GetDataFromServer()
    {
        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
        // RefreshDataForValues must have run first, since the thread id comes from the dictionary
        // it stored.
        paramsDict.Add("threads_id", receivedValuesData["id"]);
        paramsDict.Add("pages", activePageID);
        paramsDict.Add("unity", "1");

        ServerManager.instance.DoRequest(gameObject, "MDiscussion", "get_posts_4thread_with_pages_new", paramsDict);
    }

    public void MDiscussion_get_posts_4thread_with_pages_new(JSONObject serverData)
    {
        if (GetListForKey(serverData, "list").Count > 0)
        {
            replyAndPaginationWidget.SetActive(true);

            postsTableGO.SetActive(true);
            noDataFoundLabelGO.SetActive(false);
            gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(GetListForKey(serverData, "list"), gameObject);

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
                // The menu is rebuilt only when the page count differs from the last one (for
                // example 3 to 4 after a reply opens a new page) or when the caller asked for a
                // reset; otherwise the existing buttons and their selection stay.
                if (totalPagesNo != tablePagesNo || pagesMenuReset == true)
                {
                    totalPagesNo = tablePagesNo;
                    ///no of pages changed or page menu reseted, so reload it
                    ConstructThePagesMenu(totalPagesNo);
                }
            }
            tableScrollBar.value = activeTableScrollBarValue;
        }
        else
        {
            // With no posts, the reply and pagination widget is hidden along with the table.
            replyAndPaginationWidget.SetActive(false);

            postsTableGO.SetActive(false);
            noDataFoundLabelGO.SetActive(true);
        }
    }

    private void DoPostReply (Dictionary<string, string> serverRequest)
    {
        ServerManager.instance.DoRequest(gameObject, "MDiscussion", "post_reply", serverRequest);
    }
    public void MDiscussion_post_reply (JSONObject serverData)
    {
        // After a reply, it jumps to the last known page (page 1 when the thread had no page count)
        // and scrolls the bar to 1, so the new post is in view.
        InternalRefreshDataForValues(1, Math.Max(1, totalPagesNo).ToString(), true);
    }

    //construct the pages menu from raw data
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

        // Selects the active page's button, or the last one if the active page lies past the new
        // count; e.g. active "5" with 3 pages selects index 2, page 3. activePageID must hold a
        // number, or Convert.ToInt32 throws.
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
            // Page ids are the page numbers as strings, so typeID goes straight into the request;
            // scroll resets to 0 and the page menu is kept.
            InternalRefreshDataForValues(0, typeID, false);
        }
    }

    public void PostMessageButtonPushed ()
    {
        ForumPostMessagePopup popup = (ForumPostMessagePopup)(PanelsManager.instance.ShowPopup(PopupType.PopupTypeForumPostMessage, string.Empty, "post_message", "OK", "Cancel", "Result"));
        popup.popupInterface = this;
    }
    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if (okClicked)
        {
            if (sender.identifier == "post_message")
            {
                // Adds the thread id to the popup's fields before they are sent as the post_reply
                // request.
                paramsDict.Add("threads_id", receivedValuesData["id"]);
                DoPostReply(paramsDict);
            }
        }
    }
}
