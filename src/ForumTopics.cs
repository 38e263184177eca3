/*
 * Loads and shows the topic list for one of five forum kinds. RefreshDataForValues reads
 * "forum_type" from the caller's dictionary, and GetDataFromServer picks the request for it,
 * adding the player's crew or cartel id where needed. Each of the five response handlers is named
 * after its request's controller and action and hands the data to ProcessServerData, which fills
 * the table or shows the no-data label. A topic row click is forwarded to the delegate object set
 * by SetDelegateRef.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForumTopics : GeneralScript {

    [Header("ForumTopics")]
    public GameObject topicsTableGO;
    public GameObject noDataFoundLabelGO;
    public UISlider tableScrollBar;

    private GameObject delegateReference;

    private ForumType forumType;

    public void RefreshDataForValues(Dictionary<string, string> valuesData)
    {
        forumType = (ForumType)StringToInt(valuesData["forum_type"]);
        GetDataFromServer();
    }

    public void SetDelegateRef(GameObject newDelegateRef)
    {
        delegateReference = newDelegateRef;
    }

    private void GetDataFromServer()
    {
        // A forum type not listed here sends no request and leaves the table as it was.
        switch(forumType)
        {
            case ForumType.ForumTypeGeneral:
                ServerManager.instance.DoRequest(gameObject, "MDiscussion", "get_general_topics");
                break;
            case ForumType.ForumTypeCrew:
                Dictionary<string, string> crewRequestDict = new Dictionary<string, string>();
                crewRequestDict.Add("crew_id", UserManager.instance.crewID);
                ServerManager.instance.DoRequest(gameObject, "MDiscussion", "get_topics_4crew", crewRequestDict);
                break;
            case ForumType.ForumTypeCartel:
                Dictionary<string, string> cartelRequestDict = new Dictionary<string, string>();
                cartelRequestDict.Add("cartel_id", UserManager.instance.cartelID);
                ServerManager.instance.DoRequest(gameObject, "MDiscussion", "get_topics_4cartel", cartelRequestDict);
                break;
            case ForumType.ForumType4Capos:
                ServerManager.instance.DoRequest(gameObject, "MDiscussion", "get_topics_4capos");
                break;
            case ForumType.ForumType4Mods:
                ServerManager.instance.DoRequest(gameObject, "MDiscussion", "get_topics_4mod");
                break;
        }
    }

    public void MDiscussion_get_general_topics(JSONObject serverData)
    {
        ProcessServerData(serverData);
    }
    public void MDiscussion_get_topics_4cartel(JSONObject serverData)
    {
        ProcessServerData(serverData);
    }
    public void MDiscussion_get_topics_4crew(JSONObject serverData)
    {
        ProcessServerData(serverData);
    }
    public void MDiscussion_get_topics_4capos(JSONObject serverData)
    {
        ProcessServerData(serverData);
    }
    public void MDiscussion_get_topics_4mod(JSONObject serverData)
    {
        ProcessServerData(serverData);
    }

    private void ProcessServerData(JSONObject serverData)
    {
        List<JSONObject> serverDataList;
        string dataString = serverData.ToString();
        // A JSON null response prints as "null" and is treated as an empty list, so
        // serverData.list is read only for a real array.
        if (dataString.Equals("null"))
        {
            serverDataList = new List<JSONObject>();
        }
        else
        {
            serverDataList = serverData.list;
        }

        if (serverDataList.Count > 0)
        {
            topicsTableGO.SetActive(true);
            noDataFoundLabelGO.SetActive(false);
            gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverDataList, gameObject);
        }
        else
        {
            topicsTableGO.SetActive(false);
            noDataFoundLabelGO.SetActive(true);
        }
        // Scroll is reset to the top whether or not topics were found.
        tableScrollBar.value = 0f;
    }

    /// sent from childs
    public void TopicCellClicked (Dictionary<string, string> sunbpanelSentData)
    {
        // Forwards the row's data up by SendMessage; GameGeneralForum's TopicCellHasBeenClicked
        // has this name.
        delegateReference.SendMessage("TopicCellHasBeenClicked", sunbpanelSentData);
    }
}
