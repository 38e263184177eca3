/*
 * Shows a paged, searchable list of chat conversations from the server and lets the user mark
 * conversations and delete them in one request. UpdateServerInfo clears the marked ids, returns to
 * page 1 and flags the page menu for rebuilding before it fetches. The reply handler fills the
 * table, and it rebuilds the page buttons only when the page count changed or that flag is set.
 * Page buttons call back into ButtonClicked, which stores the page id and fetches again. Table
 * cells add or remove ids through the deletion-list methods, each of which updates the delete
 * button, and a finished delete or a search runs the full reset again.
 */
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;

public class ConversationsPanel : GeneralPanel, IPopup
{
    [Header("ConversationsPanel")]
    public GameObject noDataAvailableGO;

    public GameObject    pagesScrolableMenu;
    public GameObject    conversationsListTableGO;
    public UIInput       searchTextField;

    public GameObject deleteAndPaginationWidget;

    public UIButton deleteButton;

    public UISlider tableVerticalSlider;

    /// <summary>
    /// Ids of conversations the user marked, each held at most once. The list is only created in
    /// ResetConversationsForDeletionList, which UpdateServerInfo calls.
    /// </summary>
    private List<string> conversationsForDeletionList;

    /// <summary>
    /// Page count from the last reply; each new count is compared with it so the page menu is
    /// rebuilt only when the count changes.
    /// </summary>
    private int totalPagesNo;

    /// <summary>
    /// Page number kept as a string; it is sent as the "pages" parameter and used as a 1-based
    /// index into the page menu.
    /// </summary>
    private string activePageID = "1";

    /// <summary>
    /// Forces the next reply to rebuild the page menu even when the page count is unchanged; it is
    /// cleared once the rebuild is done.
    /// </summary>
    private bool pagesMenuReset = false;

    public override string GetPanelTitle()
    {
        return "Conversations";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeConversations;
    }

    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        ResetConversationsForDeletionList();
        activePageID   = "1";
        // Without this flag, a new search that returns the same page count would keep the old menu
        // selection instead of going back to page 1.
        pagesMenuReset = true;
        GetServerData();
    }

    #region server

    public void GetServerData()
    {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        serverRequest.Add("pages", activePageID);

        string userSearch = searchTextField.value;
        // The literal text "player name" is treated as an empty search, so it is never sent as a
        // filter.
        if (userSearch.Equals("player name"))
        {
            userSearch = string.Empty;
        }
        serverRequest.Add("user_search", userSearch);

        serverRequest.Add("orderby", string.Empty);

        // The reply is handled by MPMSystem_list_chats_unity, whose name joins the module and
        // action given here.
        ServerManager.instance.DoRequest(this.gameObject, "MPMSystem", "list_chats_unity", serverRequest, string.Empty);
    }

    public void MPMSystem_list_chats_unity(JSONObject serverData)
    {
        List<JSONObject> conversations = new List<JSONObject>();
        conversations = GetListForKey(serverData, "list");

        if (conversations.Count > 0)
        {
            noDataAvailableGO.SetActive(false);
            deleteAndPaginationWidget.SetActive(true);
            conversationsListTableGO.SetActive(true);
            this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(conversations, this.gameObject);

            // reset slider for long tables
            tableVerticalSlider.value = 0;

            // A total of zero hides the page menu and resets totalPagesNo, so the next nonzero
            // total always rebuilds the menu.
            int total_pages = GetIntegerForKey(serverData, "total_pages");

            if (total_pages == 0)
            {
                pagesScrolableMenu.SetActive(false);
                totalPagesNo = 0;
            }
            else
            {
                pagesScrolableMenu.SetActive(true);
                // For example, totals of 3 then 3 with no reset reuse the menu, while 3 then 4
                // rebuild it.
                if (totalPagesNo != total_pages || pagesMenuReset)
                {
                    totalPagesNo = total_pages;
                    ConstructThePagesMenu(totalPagesNo);
                    pagesMenuReset = false;
                }
            }
        }
        else
        {
            // An empty list hides the table and the delete/pagination widget, and totalPagesNo
            // keeps its old value.
            noDataAvailableGO.SetActive(true);
            deleteAndPaginationWidget.SetActive(false);
            conversationsListTableGO.SetActive(false);
        }
    }

    // delete conversations

    private void DoDeleteConversations(Dictionary<string, string> serverRequest)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MPMSystem", "delete_conversation_all", serverRequest, string.Empty);
    }

    public void MPMSystem_delete_conversation_all(JSONObject serverData)
    {
        // After a delete the panel resets fully: marked ids are cleared, page 1 is requested and
        // the menu is rebuilt.
        UpdateServerInfo();
    }

    #endregion

    #region methods

    private void ResetConversationsForDeletionList()
    {
        conversationsForDeletionList = new List<string>();
        UpdateTheStateOfTheDeleteButton();
    }

    // conversations for deletion list

    public void AddConversationToDeletionList(string cellID)
    {
        // The Contains check keeps each id once, so a cell reported twice does not duplicate it in
        // the delete request.
        if (!conversationsForDeletionList.Contains(cellID))
        {
            conversationsForDeletionList.Add(cellID);
        }
        UpdateTheStateOfTheDeleteButton();
    }

    public void RemoveConversationFromDeletionList(string cellID)
    {
        // Removing an id that is not in the list changes nothing, but the button state is still
        // refreshed.
        if (conversationsForDeletionList.Contains(cellID))
        {
            conversationsForDeletionList.Remove(cellID);
        }
        UpdateTheStateOfTheDeleteButton();
    }

    // conversation details popup

    public void ShowConversationDetailsPopup(JSONObject convData)
    {
        ConversationDetailsPopup conversationDetailsPopup = (ConversationDetailsPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConversationDetails, convData, "conversation_details");
        // Registers this panel as the popup's callback so that ConfirmButtonClicked can refresh
        // the list.
        conversationDetailsPopup.popupInterface = this;
    }

    #endregion

    #region pushedMethods

    // search button pushed

    public void SearchButtonPushed()
    {
        UpdateServerInfo();
    }

    public void DeleteButtonPushed()
    {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();

        string receiver_users_ids = string.Empty;
        // Joins the ids with commas and no trailing separator: ["12","40","7"] becomes "12,40,7",
        // a single id stays "12", and an empty list sends an empty string.
        for (int i = 0; i < conversationsForDeletionList.Count; i++)
	    {
            if (i == conversationsForDeletionList.Count - 1)
            {
                receiver_users_ids += conversationsForDeletionList[i];
            }
            else
            {
                receiver_users_ids += conversationsForDeletionList[i] + ",";
            }
	    }
        serverRequest.Add("receiver_users_ids", receiver_users_ids);

        // The current user's id is sent as the sender, next to the joined receiver ids.
        serverRequest.Add("sender_users_id", UserManager.instance.GetUserID().ToString());

        DoDeleteConversations(serverRequest);
    }

    #endregion

    #region updateMethods

    private void UpdateTheStateOfTheDeleteButton()
    {
        if (conversationsForDeletionList.Count > 0)
        {
            EnableButton(deleteButton);
        }
        else
        {
            DisableButton(deleteButton);
        }
    }

    private void ConstructThePagesMenu(int pagesNo)
    {
        JSONObject pagesList = new JSONObject(JSONObject.Type.ARRAY);
        // Makes one entry per page, with id and title both set to the 1-based page number; pagesNo
        // 3 gives "1", "2" and "3".
        for (int i = 1; i <= pagesNo; i++)
        {
            JSONObject aPageData = new JSONObject(JSONObject.Type.OBJECT);
            aPageData.AddField("id", i.ToString());
            aPageData.AddField("title", i.ToString());
            pagesList.Add(aPageData);
        }

        pagesScrolableMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(pagesList, this.gameObject);

        // button has been pushed at initialize
        int activePageIndex = System.Convert.ToInt32(activePageID);
        // Page ids start at 1 and menu indices at 0. If the stored page is beyond the new count,
        // the last page is selected: activePageID "5" with 3 pages clicks index 2.
        if (activePageIndex <= totalPagesNo)
        {
            pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(System.Convert.ToInt32(activePageID) - 1);
        }
        else
        {
            pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(totalPagesNo - 1);
        }
    }

    #endregion

    #region delegates

    public void ButtonClicked(string typeID)
    {
        // Empty ids are ignored; any other id becomes the page to request, and the current search
        // text is kept.
        if (!IsNullOrEmpty(typeID))
        {
            activePageID = typeID;
            GetServerData();
        }
    }

    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        // update data after a change in the details popup
        if (okClicked && sender.identifier == "conversation_details")
        {
            GetServerData();
        }
    }

    #endregion
}
