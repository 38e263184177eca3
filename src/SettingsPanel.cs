/*
 * Runs the settings screen. A settings_details reply stores the forum font size and reset text,
 * copies the avatar, sound and font preferences into UserManager, and shows the user ID. Avatar,
 * sound and font changes each send one MSettings request, and its reply re-runs that refresh, so
 * local state follows the server's values. Account reset goes through a confirm popup tagged
 * "reset"; choosing OK asks the server to validate the reset before the create-account panel
 * opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsPanel : GeneralPanel, IPopup
{
    public UILabel userIDLabel;

    private int forumFontSize;
    private string resetText;

    public override string GetPanelTitle()
    {
        return "Settings";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeSettings;
    }

    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(gameObject, "MUtils", "settings_details");
    }

    public void MUtils_settings_details(JSONObject serverData)
    {
        UpdatePanel(serverData);

        // Kept locally so the font buttons step from the server's last value.
        forumFontSize = GetIntegerForKey(serverData, "forumFontSize");

        resetText = GetStringForKey(serverData, "reset_text");
        // Only the value 1 turns avatars on; any other value turns them off.
        if (GetIntegerForKey(serverData, "turnOnOffAvatar") == 1)
        {
            UserManager.instance.showAvatars = true;
        }
        else
        {
            UserManager.instance.showAvatars = false;
        }

        if (GetIntegerForKey(serverData, "sound") == 1)
        {
            UserManager.instance.soundON = true;
        }
        else
        {
            UserManager.instance.soundON = false;
        }

        
        UserManager.instance.forumFont = forumFontSize;
        
        
        userIDLabel.text = UserManager.instance.GetUserID().ToString();
    }

    public void ChangeShowAvatars(bool check)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // Booleans are sent as the strings "1" and "0".
        dict.Add("on", check ? "1" : "0");

        ServerManager.instance.DoRequest(gameObject, "MSettings", "set_show_avatars", dict);
    }

    public void MSettings_set_show_avatars(JSONObject serverData)
    {
        UpdateServerInfo(false);
    }

    public void ChangeSound(bool check)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("on", check ? "1" : "0");

        ServerManager.instance.DoRequest(gameObject, "MSettings", "set_sound", dict);
    }

    public void MSettings_set_sound(JSONObject serverData)
    {
        UpdateServerInfo(false);
    }

    public void RestartTutorial()
    {
        ServerManager.instance.DoRequest(gameObject, "MTutorial", "enable_tutorial");
    }

    public void MTutorial_enable_tutorial(JSONObject serverData)
    {
    }

    public void IncreaseForumFont()
    {
        // The change is sent to the server, and the refresh triggered by its reply reloads
        // forumFontSize from the server.
        forumFontSize += 1;
        SaveForumFontSize();
    }

    public void DecreaseForumFont()
    {
        forumFontSize -= 1;
        SaveForumFontSize();
    }

    void SaveForumFontSize()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("font", forumFontSize.ToString());

        ServerManager.instance.DoRequest(gameObject, "MSettings", "set_forum_font", dict);
    }

    public void MSettings_set_forum_font(JSONObject serverData)
    {
        UpdateServerInfo(false);
    }
    /// <summary>
    /// generic drives both the local PM flag and push_enabled, while chat is sent as pm_enabled.
    /// </summary>
    public void SavePushNotifications(bool generic, bool news, bool chat)
    {
        UserManager.instance.SetPMEnabled(generic);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("push_enabled", generic ? "1" : "0");
        dict.Add("news_generic_enabled", news ? "1" : "0");
        dict.Add("pm_enabled", chat ? "1" : "0");

        ServerManager.instance.DoRequest(gameObject, "MUtils", "set_user_notifications", dict);
    }

    public void MUtils_set_user_notifications(JSONObject serverData)
    {

    }
    public void ResetaccountButtonPressed()
    {
        // The popup is tagged "reset" so ConfirmButtonClicked can tell it apart, and this panel
        // becomes its IPopup receiver.
        ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, resetText, "reset", "Reset", "Cancel", "Result");
        confirmPopup.popupInterface = this;
    }

    public void DoResetAccount()
    {
        ServerManager.instance.DoRequest(gameObject, "MUsers", "validate_reset");
    }

    public void MUsers_validate_reset(JSONObject serverData)
    {
        // A do_reset of 1 opens the create-account panel with the argument "1"; otherwise the
        // server's details text is shown in a simple popup.
        if (GetIntegerForKey(serverData, "do_reset") == 1)
        {
            PanelsManager.instance.ShowPanel(PanelType.PanelTypeCreateAccount, "1");
        }
        else
        {
            PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, GetStringForKey(serverData, "details"));
        }
    }
    #region IPopup
    //FROM CONFIRM POPUP
    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        // Cancel does nothing, and only the popup tagged "reset" triggers the validate request.
        if (okClicked)
        {
            if (sender.identifier == "reset")
            {
                DoResetAccount();
            }
        }
    }
    #endregion
}
