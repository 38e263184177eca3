/*
 * Fetches a list of crews from the server one page at a time, filtered by the text in the search
 * field. A refresh or search resets to page one and sends the request. The response handler is
 * named after the controller and action in that request. It replaces the table rows for page one
 * and appends them for later pages. Editing the search text only changes the button label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TheWorldPanelCrews : TheWorldSubpanelBase
{
    public UIButton crewSearchButton;
    public UIInput crewSearchTextField;

    string searchStringValue = string.Empty;

    // ------------------------------------------
    // Update server data
    // ------------------------------------------
    public override void UpdateServerInfo(bool isBackBtn = false) 
    {
        // Page one makes the response handler replace the table instead of appending to it.
        currentPage = 1;
    
        MakeServerRequest();
        
        tableVerticalSlider.value = 0;
    }
    
    public override void MakeServerRequest() 
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("pages", currentPage.ToString());
        // The field's text is read when the request is sent, so the search uses whatever is typed
        // at that moment.
        parameters.Add("searchString", crewSearchTextField.value);
        
        ServerManager.instance.DoRequest(gameObject, "MUsers", "list_crews", parameters, string.Empty, true);
    }

    public void MUsers_list_crews(JSONObject serverData)
    {
        showNext = false;

        // Any value other than exactly YES leaves showNext false.
        if(GetStringForKey(serverData,"show_next").Equals("YES"))
        {
            showNext = true;
        }

        JSONObject crewData = serverData["list"];

        if(currentPage == 1)
        {
            // Clear old data
            gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(crewData.list);
        }
        else
        {
            // Append data
            gameObject.GetComponentInChildren<GeneralTableView>().TableView_AddCells(crewData.list);
        }
    }

    public void CrewSearchButtonPushed()
    {
        UpdateServerInfo();
    }

    public void CrewSearchTextFieldChanged(string searchString)
    {
        searchStringValue = searchString;

        // Any text gives the label Search, and an empty field gives Show All.
        if(searchStringValue.Length > 0)
        {
            crewSearchButton.GetComponentInChildren<UILabel>().text = "Search";
        }
        else
        {
            crewSearchButton.GetComponentInChildren<UILabel>().text = "Show All";
        }
    }
}
