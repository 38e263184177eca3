/*
 * Shows top tables by category. The first UpdateServerInfo fetches the category list and builds
 * the top menu; later calls just re-press the remembered menu index. Each category button sends
 * its typeID as the event, and every reply reaches one handler that refills the child table.
 */
using UnityEngine;

public class CartelWars_Tops : GeneralPanel {
    public GameObject TopMenu;
    private bool topMenuLoaded = false;
    private int menuSelected = 0;

	void Start () {}
	
	
	public override string GetPanelTitle()
	{
        return "Cartel Wars Tops";
	}
	
	public override PanelType GetPanelType()
	{
        return PanelType.PanelTypeCartelWarsTops;
	}


    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        if (!topMenuLoaded)
        {
            ServerManager.instance.DoRequest(gameObject, "MWarsStatistics_Unity", "list_top_categories");
        }
        else
        {
            TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
        }
    }

    public void MWarsStatistics_Unity_list_top_categories(JSONObject serverData)
    {
        TopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, gameObject);
        TopMenu.GetComponent<GeneralTopMenu>().PressButton(menuSelected);
        // Set only after the menu is built, so until a reply arrives each UpdateServerInfo
        // requests the categories again.
        topMenuLoaded = true;
    }

    public void ButtonClicked(string typeID)
    {
        // The last argument matches the handler below, which receives the reply for whichever
        // category was chosen.
        ServerManager.instance.DoRequest(gameObject, "MWarsStatistics_Unity", typeID, null, "MWarsStatistics_Unity_list_top");
    }

    public void ButtonClickedIndex(int index)
    {
        // Remembered so that a later UpdateServerInfo presses the same category again.
        menuSelected = index;
    }

    public void MWarsStatistics_Unity_list_top(JSONObject serverData)
    {
        gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
    }
}
