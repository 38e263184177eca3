/*
 * Lists diamond-spending actions grouped by type. The first refresh fetches the action types to
 * build the top menu, and later refreshes just press the remembered menu button again. Pressing a
 * type requests that type's actions and remembers it as activeMenu for ReloadTable. The reply
 * fills the table and scrolls it back to the top.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpendRCPanel : GeneralPanel
{
    [Header("SpendRCPanel")]
    public SpendRCPanel spendRCPanel;
    public GameObject TopMenu;
    public UISlider tableVerticalSlider;
    private bool topMenuLoaded = false;
    private int menuSelected = 0;

    private string activeMenu = "";

    void Start()
    {

    }

    public override string GetPanelTitle()
    {
        return "Spend Diamonds";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeSpendRC;
    }

    public override void UpdateServerInfo(string subMenu)
    {
        // A numeric subMenu picks which top menu button to press; non-numeric text keeps the
        // previous choice.
        if (!IsNullOrEmpty(subMenu))
        {
            int menu = 0;
            if (int.TryParse(subMenu, out menu))
            {
                menuSelected = menu;
            }
        }

        if (!topMenuLoaded)
        {
            ServerManager.instance.DoRequest(gameObject, "MUsers", "cp_actions_types");
        }
        else
        {
            TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected); //reload table      
        }
    }

    public void MUsers_cp_actions_types(JSONObject serverData)
    {
        TopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, gameObject);
        TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
        // Set after the first load so later refreshes skip the types request.
        topMenuLoaded = true;
    }


    //CALLED FROM GENERAL TABLE VIEW
    public void ReloadTable()
    {
        // Does nothing until a type has been clicked at least once.
        if (!IsNullOrEmpty(activeMenu))
        {
            ButtonClicked(activeMenu);
        }
    }
    
    public void ButtonClicked(string typeID)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("type", typeID);
        
        ServerManager.instance.DoRequest(gameObject, "MUsers", "cp_actions_by_type_unity", parameters);

        activeMenu = typeID;
    }

    public void ButtonClickedIndex(int index)
    {
        menuSelected = index;
    }

    public void MUsers_cp_actions_by_type_unity(JSONObject serverData)
    {
        gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
        
        tableVerticalSlider.value = 0;
    }
}
