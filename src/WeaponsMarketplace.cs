/*
 * A weapons market search screen with a type filter. The first load fetches the weapon types,
 * builds the filter popup's entries from them, then searches with the active filter id; later
 * loads only repeat the search. Picking an entry in the filter popup stores its id and label text
 * and searches again, and the search reply either fills the table or shows a no-results label.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponsMarketplace : GeneralPanel, IPopup
{
    [Header("WeaponsMarketplace")]
    public UILabel selectionButtonLabel;
    public GameObject noDataFoundLabel;
    public GameObject availableWeaponsTable;
    public UISlider tableVerticalSlider;

    private List<JSONObject> selectionItemsList;
    private JSONObject selectionPopupData;
    /// <summary>
    /// Filter id sent with each search; starts at "0", the id given to the All entry.
    /// </summary>
    private string activeSelectionID = "0";
    
    public override string GetPanelTitle()
    {
        return "Wepons Market";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeWeaponsMarket;
    }

    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        // Whether the filter data exists decides the path, so Refresh after the first load keeps
        // the weapon type list as it was.
        if (selectionPopupData == null)
        {
            GetSelectionItemsList();
        }
        else
        {
            GetAvailableItemsList();
        }
    }

#region Server
    private void GetSelectionItemsList()
    {
        ServerManager.instance.DoRequest(this.gameObject, "MWeaponsMarketplace", "list_weapons", null, string.Empty, true);
    }
    public void MWeaponsMarketplace_list_weapons(JSONObject serverData)
    {
        if (selectionItemsList == null)
        {
            selectionItemsList = new List<JSONObject>();
        }
        else
        {
            selectionItemsList.Clear();
        }
        // The field ends up holding the reply's own list object.
        selectionItemsList = serverData.list;
        
        if (selectionPopupData == null)
        {
            selectionPopupData = new JSONObject(JSONObject.Type.ARRAY);
        }
        else
        {
            selectionPopupData.Clear();
        }
        
        JSONObject allJSONObject = new JSONObject(JSONObject.Type.OBJECT);
        allJSONObject.AddField("text", "All");
        allJSONObject.AddField("id", "0");
        
        JSONObject myStuffJSONObject = new JSONObject(JSONObject.Type.OBJECT);
        myStuffJSONObject.AddField("text", "My Stuff");
        myStuffJSONObject.AddField("id", "1");
        
        // The popup always starts with All (id 0) and My Stuff (id 1), followed by one entry per
        // weapon in reply order with its name and id, e.g. three weapons give five entries.
        selectionPopupData.Add(allJSONObject.Copy());
        selectionPopupData.Add(myStuffJSONObject.Copy());
        for (int i = 0; i < selectionItemsList.Count; i++)
        {
            JSONObject tmpJSONObject = new JSONObject();
            tmpJSONObject = selectionItemsList[i];
            
            JSONObject selectionJSONObject = new JSONObject(JSONObject.Type.OBJECT);
            selectionJSONObject.AddField("text", this.GetStringForKey(tmpJSONObject, "name"));
            selectionJSONObject.AddField("id", this.GetStringForKey(tmpJSONObject, "id"));
            selectionPopupData.Add(selectionJSONObject.Copy());
        }

        // The search only starts once the filter entries are built, so the first results use the
        // default All filter.
        GetAvailableItemsList();
    }

    private void GetAvailableItemsList()
    {
        Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
        requestDictionary.Add("item_id", this.activeSelectionID);

        ServerManager.instance.DoRequest(this.gameObject, "MWeaponsMarketplace", "search_weapons_market", requestDictionary, string.Empty, true);
    }
    public void MWeaponsMarketplace_search_weapons_market(JSONObject serverData)
    {
        List<JSONObject> dataArray = new List<JSONObject>();
        dataArray = serverData.list;

        // A null or empty list hides the table and shows the no-data label; otherwise the table is
        // filled and scrolled to its top.
        if ((dataArray != null) && (dataArray.Count > 0))
        {
            this.availableWeaponsTable.SetActive(true);
            this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, this.gameObject);
            
            this.tableVerticalSlider.value = 0f;
            
            this.noDataFoundLabel.SetActive(false);
        }
        else
        {
            this.availableWeaponsTable.SetActive(false);
            this.noDataFoundLabel.SetActive(true);
        }
    }

#endregion

    public void WeaponTypeSelectionButtonPushed()
    {
        // The "selection" identifier is what ConfirmButtonClicked checks to recognise this popup's
        // answer.
        TitleWithSimpleTablePopup popup = (TitleWithSimpleTablePopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTitleWithSimpleTable, selectionPopupData, "selection");
        popup.popupInterface = this;
        popup.UpdateTitleLabel("Refine Search");
    }

    public void HistoryButtonPushed()
    {
        // The web view popup gets only a class and event name, the same pair of strings used for
        // server requests here.
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("class", "MWeaponsMarketplace");
        jsonObject.AddField("event", "get_user_history_unity");
        PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, jsonObject, "default");
    }

    public void RefreshButtonPushed()
    {
        this.UpdateServerInfo();
    }

#region GeneralPopupDelegate

    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if (okClicked)
        {
            if (sender.identifier == "selection")
            {
                GeneralScript.Log(paramsDict["id"]);
                // The chosen id is kept so later refreshes search with the same filter.
                this.activeSelectionID = paramsDict["id"];
                this.selectionButtonLabel.text = paramsDict["text"];
                this.GetAvailableItemsList();
            }
        }
    }
#endregion
}
