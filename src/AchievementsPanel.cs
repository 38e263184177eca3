/*
 * Shows the full achievements list: loading sends one server request, and its reply fills the
 * child table view with the returned array and scrolls it back to the top.
 */
using UnityEngine;

public class AchievementsPanel : GeneralPanel
{
	[Header("AchievementsPanel")]
    public UISlider tableVerticalSlider;
    
	public override string GetPanelTitle()
    {
        return "Achievements";
    }
    
    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeAchievements;
    }
    
    public override void UpdateServerInfo (bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MUtils", "get_achivements_list_all_unity", null, string.Empty, true);
    }
    
    public void MUtils_get_achivements_list_all_unity (JSONObject serverData)
    {
        this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, this.gameObject);
        
        // Resets the scroll bar so a reloaded list starts at its first row.
        this.tableVerticalSlider.value = 0f;
    }
}
