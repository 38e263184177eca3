/*
 * Shows a paid action that takes one typed value. On confirm, the text is sent to the server under
 * the parameter name and function name given in the cell's data.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class TableViewCell_TextField : TableViewCell_General,IPopup
{
    public UIInput mainTextField;
    public UILabel  diamondsCostLbl;
    
    void Start ()
    {
        
    }
    public override void UpdateCell(JSONObject detObj)
    {
        cellDetails = detObj;

        titleText.text = GetStringForKey(cellDetails, "Title");
        subTitleText.text = GetStringForKey(cellDetails, "Description");

		if(diamondsCostLbl)
			diamondsCostLbl.text = GetStringForKey(cellDetails, "cost");

        // The input is cleared on every update, so no typed text carries over to new cell data.
        mainTextField.value = string.Empty;
    }

    public override void MainButtonClicked()
    {
        ConfirmPopup popup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(cellDetails, "confirm_text"), GetStringForKey(cellDetails, "Function Name"), "OK", "Cancel", "Result") as ConfirmPopup;
        popup.popupInterface = this;
    }

    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if(okClicked)
        {
            Dictionary<string, string> serverRequest = new Dictionary<string, string>();
            // Only one parameter is sent; its key comes from param_name and its value is the text
            // exactly as typed.
            serverRequest.Add(GetStringForKey(cellDetails, "param_name"), mainTextField.value);
            ServerManager.instance.DoRequest(gameObject, "MUsers", GetStringForKey(cellDetails, "Function Name") , serverRequest, string.Empty, true);
        }
    }
}
