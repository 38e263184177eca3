/*
 * Row in a blocked-users list. A click opens that player's profile. The unblock action asks the
 * server to unblock the row's user_id, then has the parent panel run UpdateServerInfo(false).
 */
using System.Collections.Generic;

public class TableViewCell_BlockedUsers : TableViewCell_Top
{
    public People_BlockedUsers_Panel parentPanel;
    
    public void UnblockPlayer()
    {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        serverRequest.Add("another_users_id", GetStringForKey(cellDetails, "user_id"));
        
        ServerManager.instance.DoRequest(this.gameObject, "MPMBlock", "unblock", serverRequest);
    }
    
    /// <summary>
    /// Named for the module and action strings that UnblockPlayer passes to DoRequest.
    /// </summary>
    public void MPMBlock_unblock(JSONObject serverData)
    {
        parentPanel.UpdateServerInfo(false);
    }
    
    public override void CellClicked()
    {
        PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "user_id"));
    }
}
