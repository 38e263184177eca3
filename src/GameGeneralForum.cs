/*
 * Hosts the forum screen as three subpanels, topics, threads and posts, switched by a top menu
 * that also records the player's path of choices. UpdateServerInfo sets the forum type and opens
 * the topics subpanel with menu id 0. A topic row click opens id 1 and a thread row click opens id
 * 2; each adds a menu button titled with the chosen name and refreshes the subpanel with the row's
 * data. topMenuDataContainer holds the menu entries in order, and activeMenuID marks the selected
 * one, which UpdateTopMenuForData re-selects after every rebuild.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameGeneralForum : GeneralPanel {

    [Header("GameGeneralForum")]
    public GameObject forumTopMenu;

    public List<SubpanelObject> subpanesGOList;

    /// <summary>
    /// Pairs a subpanel object with the menu id that shows it; it is serializable so the list can
    /// be filled in the Unity inspector.
    /// </summary>
    [Serializable]
    public class SubpanelObject
    {
        public GameObject subpanelWidgetGO;
        public string subpanelID;

        public void ShowHideSubpanelForActiveID (string activeSubpanelID, bool withReloadData, GameObject delegateRef, Dictionary<string, string> subpanelsData)
        {
            if (subpanelID.Equals(activeSubpanelID))
            {
                subpanelWidgetGO.SetActive(true);
                // When withReloadData is false the subpanel is only shown, and it keeps its last
                // data on screen.
                if (withReloadData == true)
                {
                    RefreshSubpanelData(delegateRef, subpanelsData);
                }
            }
            else
            {
                subpanelWidgetGO.SetActive(false);
            }
        }

        public bool IsThisTheSubpanelID (string compareID)
        {
            if (subpanelID.Equals(compareID))
                return true;

            return false;
        }

        public void RefreshSubpanelData(GameObject delegateRef, Dictionary<string, string> subpanelsData)
        {
            // Each subpanel object needs RefreshDataForValues and SetDelegateRef receivers; the
            // data is sent before the delegate reference.
            subpanelWidgetGO.SendMessage("RefreshDataForValues", subpanelsData);
            subpanelWidgetGO.SendMessage("SetDelegateRef", delegateRef);
        }
    }

    private List<JSONObject> topMenuDataContainer;
    private ForumType forumType;
    /// <summary>
    /// Stays -1 until the first UpdateServerInfo, which forces the initial setup.
    /// </summary>
    private int activeMenuID = -1;

    /// params sent by subpanels
    private string activeTopicID = String.Empty;
    private string activeThreadID = String.Empty;

    ///overrides
    public override string GetPanelTitle() { return "Forum"; }
    public override PanelType GetPanelType() { return PanelType.PanelTypeForum; }

    public override void UpdateServerInfo(string data)
    {
        // Reinitialises only on the first call or when the forum type changes; reopening with the
        // same type keeps the player's current topic or thread.
        if (activeMenuID == -1 || (int)forumType != StringToInt(data))
        {
            forumType = (ForumType)StringToInt(data);
            activeMenuID = 0;
            // Adding id "0" removes every entry from index 0 on, so the path is cleared to a
            // single Topics button.
            AddUpdateTopMenuForData(activeMenuID.ToString(), "Topics");
            ShowSubpanelWithID(activeMenuID.ToString(), true, new Dictionary<string, string>());
        }
    }

    //add or update topMenu library - for history of selection
    private void AddUpdateTopMenuForData(string menuID, string titleText)
    {
        if (topMenuDataContainer == null)
        {
            topMenuDataContainer = new List<JSONObject>();
        }
        else
        {
            if (topMenuDataContainer.Count > 0)
            {
                RemoveDataWithID(menuID);
            }
        }
        AddDataToTopMenuContainer(menuID, titleText);
    }

    private void RemoveDataWithID (string menuID)
    {
        int toRemoveStartIndex = -1;
        for (int i=0; i<topMenuDataContainer.Count; i++)
        {
            JSONObject dataDict = topMenuDataContainer[i];
            if (menuID.Equals(GetStringForKey(dataDict, "id")))
            {
                // Keeps the last match; RemoveRange then drops it and everything after it. E.g.
                // ids [0,1,2] with menuID "1" leave [0], and the caller appends the new entry 1.
                toRemoveStartIndex = i;
            }
        }
        if (toRemoveStartIndex > -1)
        {
            topMenuDataContainer.RemoveRange(toRemoveStartIndex, (topMenuDataContainer.Count-toRemoveStartIndex));
        }
    }

    public void RemoveThreadButtonFromTopMenu ()
    {
        if (topMenuDataContainer != null && topMenuDataContainer.Count > 2)
        {
            // Drops every entry but the first and the last, e.g. [0,1,2] becomes [0,2] and
            // [0,1,2,3] becomes [0,3].
            topMenuDataContainer.RemoveRange(1, (topMenuDataContainer.Count-2));
            UpdateTopMenuForData(ConvertListOfJSONObjectsToJSONArray(topMenuDataContainer));
        }
    }

    private void AddDataToTopMenuContainer (string menuID, string titleText)
    {
        JSONObject dataDict = new JSONObject(JSONObject.Type.OBJECT);
        dataDict.AddField("id", menuID);
        dataDict.AddField("title", titleText);
        topMenuDataContainer.Add(dataDict);
        UpdateTopMenuForData(ConvertListOfJSONObjectsToJSONArray(topMenuDataContainer));
    }

    private void UpdateTopMenuForData(JSONObject topMenuData)
    {
        forumTopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuData, gameObject);
        // Selects the button at index activeMenuID, so the menu id is used as a position in the
        // list.
        forumTopMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(activeMenuID);
    }

    //received by childs
    public void ButtonClicked (string typeID)
    {
        // Pressing the entry already shown changes nothing.
        if (!activeMenuID.ToString().Equals(typeID))
        {
            activeMenuID = Convert.ToInt32(typeID);
            // Shows the chosen subpanel without reloading, so going back to topics keeps what that
            // subpanel last showed.
            ShowSubpanelWithID(activeMenuID.ToString(), false, new Dictionary<string, string>());
        }
    }

    private void ShowSubpanelWithID (string newSubPanelID, bool withReloadData, Dictionary<string, string> subpanelsData)
    {
        for (int i=0; i<subpanesGOList.Count; i++)
        {
            SubpanelObject subpanel = subpanesGOList[i];
            int convertForumType = (int)forumType;
            // Add throws on a duplicate key, so any earlier "forum_type" is removed first; this
            // runs on every pass and writes into the caller's own dictionary.
            if (subpanelsData.ContainsKey("forum_type"))
            {
                subpanelsData.Remove("forum_type");
            }
            subpanelsData.Add("forum_type", convertForumType.ToString());
            subpanel.ShowHideSubpanelForActiveID(newSubPanelID, withReloadData, gameObject, subpanelsData);
        }
    }

    //called by child
    public void TopicCellHasBeenClicked(Dictionary<string, string> sunbpanelSentData)
    {
        // Choosing a topic forgets the thread. The dictionary passed on must hold "id" and
        // "topic_name", and ForumThreads reads that same "id" as the topic.
        activeThreadID = string.Empty;
        //Topic clicked
        activeTopicID = sunbpanelSentData["id"];
        activeMenuID = 1;
        AddUpdateTopMenuForData(activeMenuID.ToString(), sunbpanelSentData["topic_name"]);
        ShowSubpanelWithID(activeMenuID.ToString(), true, sunbpanelSentData);
    }
    //called by child
    public void ThreadCellHasBeenClicked(Dictionary<string, string> sunbpanelSentData)
    {
        //Thread clicked
        activeThreadID = sunbpanelSentData["id"];
        // Id 2 makes AddUpdateTopMenuForData drop any earlier thread entry before adding this one.
        activeMenuID = 2;
        AddUpdateTopMenuForData(activeMenuID.ToString(), sunbpanelSentData["thread_name"]);
        ShowSubpanelWithID(activeMenuID.ToString(), true, sunbpanelSentData);
    }
}
