/// <summary>
/// Checkmark row in a marketplace filter list. The server's "selected" flag sets the first state,
/// and a click reports the row's id to the table as CellSelected. UpdateCellSelectedStateForID
/// checks the row only when its id matches exactly.
/// </summary>
public class TableViewCell_CommoditiesMarketplaceFilter : TableViewCell_General
{
    [UnityEngine.Header("TableViewCell_CommoditiesMarketplaceFilter")]
    public UISprite checkmarkSprite;
    
    void Awake()
    {
        checkmarkSprite.gameObject.SetActive(false);
        cellSelected = false;
    }
    
    public override void UpdateCell(JSONObject serverInfo, UnityEngine.GameObject tableDelegate)
    {
        base.UpdateCell(serverInfo, tableDelegate);
        
        cellID = GetStringForKey(cellDetails, "id");
        
        // Only the exact string "1" selects; a missing key or any other value leaves the row
        // unselected.
        if(GetStringForKey(cellDetails, "selected").Equals("1"))
        {
            UpdateToSelectedState();
        }
        else
        {
            UpdateToUnselectedState();
        }
    }
    
    void UpdateToSelectedState()
    {
        checkmarkSprite.gameObject.SetActive(true);
        cellSelected = true;
        
        // Passes the row's "text" value to the table owner each time the row becomes selected.
        tableOwner.gameObject.SendMessage("UpdateSelectedroductValueLable", GetStringForKey(cellDetails, "text"));
    }
    
    void UpdateToUnselectedState()
    {
        checkmarkSprite.gameObject.SetActive(false);
        cellSelected = false;
    }
    
    public override void CellClicked()
    {
        parentTable.gameObject.SendMessage("CellSelected", cellID);
    }
    
    public void UpdateCellSelectedStateForID(string tmpID)
    {
        if(cellID.Equals(tmpID))
        {
            UpdateToSelectedState();
        }
        else
        {
            UpdateToUnselectedState();
        }
    }
}
