/*
 * Base for action cells that fill their labels, icons and needed-items group only once the cell is
 * inside the table's visible height. Cells outside that height are marked unloaded, and LateUpdate
 * fills them on the first frame they pass the check. Subclasses override UpdateLabels and
 * UpdateIcons to change what is shown.
 */
using System.Collections;
using UnityEngine;

public class TableViewCell_TheActionsBase : TableViewCell_General
{
    [Header("TableViewCell_TheActionsBase")]
    public UISprite crewRequirementsIcon;
    public ActionsItemsNeededGroup itemsNeededGroup;
    
    bool cellLoaded;

    public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
    {
        cellDetails = serverInfo;
        base.UpdateCell(serverInfo,tableDelegate);

        // New data is not loaded yet, wherever the cell is.
        cellLoaded = false;
        // The cell counts as visible when its distance from the table origin is less than the view
        // height plus the table's scroll offset; with a view of 800 and an offset of 0, a cell at
        // -900 waits until scrolling moves the table above 100.
        if(Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y)
        {
            cellLoaded = true;
            DoUpdateCell();
        }
    }

    void DoUpdateCell()
    {
        UpdateLabels();
        UpdateIcons();

        ArrayList itemList = GetArrayForKey(cellDetails, "action_items");
        itemsNeededGroup.UpdateUIAndData(itemList,tableOwner);
    }

    void LateUpdate()
    {
        if(!cellLoaded)
        {
            if(Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y)
            {
                cellLoaded = true;
                DoUpdateCell();
            }
        }
    }
    
    /// <summary>
    /// Empty hook so that subclasses can fill labels during DoUpdateCell.
    /// </summary>
    public virtual void UpdateLabels()
    {
    }
    
    public virtual void UpdateIcons()
    {
        int crewRequired = GetIntegerForKey(cellDetails, "crew_required");
        if(crewRequired == 0)
            crewRequirementsIcon.spriteName = "no_crew_icon";
        else
            crewRequirementsIcon.spriteName = "crew_icon";
    }
}
