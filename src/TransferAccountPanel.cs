/*
 * Transfers an account identified by email and password, or asks the server to email the transfer
 * password, through two server calls. A transfer reply of "Yes" reinitialises UserManager; the
 * reply to the password request is not used.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransferAccountPanel : GeneralPanel {
    #region Init
    void Start()
    {

    }
    #endregion

    #region GeneralPanel Functions
    public override void UpdateServerInfo(bool isBackBtn = false)
    {
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeTransferAccount;
    }
    #endregion

    #region Server Calls
    public void ForgotPasswordPushed(string email)
    {
        Dictionary<string, string> serverDictionary = new Dictionary<string, string>();
        serverDictionary.Add("email", email);
        ServerManager.instance.DoRequest(this.gameObject, "MUsers", "retrieve_password_for_transfer", serverDictionary, string.Empty, true);
    }
    public void MUsers_retrieve_password_for_transfer(JSONObject serverData)
    {
        
    }


    public void TransferAccountPushed(string email, string password)
    {
        Dictionary<string, string> serverDictionary = new Dictionary<string, string>();
        serverDictionary.Add("uniqID", GetUniqID());
        serverDictionary.Add("email", email);
        // The password is sent only after passing through Md5Sum, together with GetUniqID and the
        // email.
        serverDictionary.Add("password", Md5Sum(password));
        ServerManager.instance.DoRequest(this.gameObject, "MGame", "transfer_account_reloaded", serverDictionary, string.Empty, true);
    }
    public void MGame_transfer_account_reloaded(JSONObject serverData)
    {
        string transfer = GetStringForKey(serverData, "transfer");
        // Only the exact string "Yes" triggers Initialize; any other reply leaves the state
        // unchanged.
        if (transfer == "Yes")
        {
            UserManager.instance.Initialize();
        }
    }
    #endregion
}
