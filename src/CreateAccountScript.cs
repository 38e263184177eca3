/*
 * Collects a nickname for a new account and sends it to the server with a device id and a reset
 * flag. A reply with a positive user id starts user initialization. UpdateServerInfo picks reset
 * mode, which also hides the button that leads to account transfer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateAccountScript : GeneralPanel
{
    #region public_properties

    public UIButton transferAccount;

    #endregion

    #region private_properties

    /// <summary>
    /// Sent as "reset_account"; UpdateServerInfo sets it to "1" or "0".
    /// </summary>
    private string resetAccount = "0";

    #endregion

    #region public_methods

    private void Start()
    {

    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeCreateAccount;
    }

    public override void UpdateServerInfo(string isReset)
    {
        // Only a value that converts to 1 selects reset mode; anything else, such as "0" or "2",
        // restores normal mode.
        if (StringToInt(isReset) == 1)
        {
            resetAccount = "1";
            transferAccount.gameObject.SetActive(false);
        }
        else
        {
            resetAccount = "0";
            transferAccount.gameObject.SetActive(true);
        }
    }

    #endregion

    #region Actions

    public void TransferAccountPushed()
    {
        PanelsManager.instance.ShowPanel(PanelType.PanelTypeTransferAccount);
    }

    // When you click the Create Account button you're sending info back to the main script

    public void CreateAccountPushed(string nickname)
    {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        serverRequest.Add("uniqID", GetUniqID());
        serverRequest.Add("nickname", nickname);
        serverRequest.Add("reset_account", resetAccount);
        ServerManager.instance.DoRequest(this.gameObject, "MUsers", "create_new_user_auth_tutorial", serverRequest, string.Empty);
    }

    public void MUsers_create_new_user_auth_tutorial(JSONObject serverData)
    {
        int userId = GetIntegerForKey(serverData, "id");

        // An id of zero or less leaves the panel as it is.
        if (userId > 0)
        {
            UserManager.instance.Initialize();
        }
    }

    public void TOSPushed()
    {
        // The stored URL keeps JSON-escaped slashes, so each "\/" is turned into "/" before the
        // URL is opened.
        string url = UserManager.instance.gameURLS["tos"].str.Replace("\\/", "/");
        Application.OpenURL(url);
    }

    public void PrivacyPushed()
    {
        string url = UserManager.instance.gameURLS["privacy_policy"].str.Replace("\\/", "/");
        Application.OpenURL(url);
    }

    #endregion
}
