/*
 * Shows a cash action's payout range and crew icon, fills its needed-items group straight away,
 * and sends the action id to the table owner when the action button is pushed.
 */
using System.Collections;
using UnityEngine;

public class TableViewCell_TheActionsEarnCash_old : TableViewCell_General
{
    [Header("TableViewCell_TheActionsEarnCash")]
    public UILabel cashEarningMargineLbl;
    public UISprite crewRequirementsIcon;
    public ActionsItemsNeededGroup actionsItemsNeededGroup;

    public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
    {
        base.UpdateCell(serverInfo,tableDelegate);
        cellDetails = serverInfo;

        UpdateLabels();
        UpdateIcons();

        // The group is filled in the same call, with no visibility check, and receives the table
        // owner.
        ArrayList itemList = GetArrayForKey(serverInfo, "action_items");
        actionsItemsNeededGroup.UpdateUIAndData(itemList,tableOwner);
    }

    void UpdateLabels()
    {
        int cashActionMargine = GetIntegerForKey(cellDetails, "action_cash");

        int minCash = (int)(cashActionMargine * 0.7f);
        int maxCash = (int)(cashActionMargine * 1.3f);
        // 70% to 130% of action_cash, each truncated toward zero, shown with grouped digits.
        cashEarningMargineLbl.text = "$" + minCash.ToString("n0") + " - $" + maxCash.ToString("n0");
    }

    void UpdateIcons()
    {
        int crewRequired = GetIntegerForKey(cellDetails, "crew_required");
        if(crewRequired == 0)
            crewRequirementsIcon.spriteName = "no_crew_icon";
        else
            crewRequirementsIcon.spriteName = "crew_icon";
    }
    
    public void DoActionButtonPushed()
    {
        // The action id is sent as a string to DoCashActionButtonPushed on the table owner.
        tableOwner.SendMessage("DoCashActionButtonPushed",GetStringForKey(cellDetails, "action_id"));
    }

}
