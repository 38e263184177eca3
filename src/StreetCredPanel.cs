/*
 * Runs the street cred screen: the index reply is kept and its two server flags decide whether the
 * calculate button is enabled. Pressing it sends one collect request, the all-bonuses one taking
 * precedence over the weekly login bonus; either reply refreshes the user's basic info and reloads
 * the panel, which reads the flags again. Two other buttons open the rare bling and bling upgrade
 * panels.
 */
using UnityEngine;

public class StreetCredPanel : GeneralPanel
{
	[Header("StreetCredPanel")]
    public UIButton calculateCredButton;
    
    private JSONObject serverDataJSONObject;
    
    public override string GetPanelTitle()
    {
        return "Street Cred";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeStreetCred;
    }
    
    public override void UpdateServerInfo (bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCred", "index", null, string.Empty, true);
    }
    public void MCred_index(JSONObject serverData)
    {
        this.UpdatePanel(serverData);
        
        this.serverDataJSONObject = serverData;
        this.UpdateButtons();
    }
    
    private void DoCollectAllBonuses()
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCred", "collect", null, string.Empty, true);
    }
    public void MCred_collect(JSONObject serverData)
    {
        // The reply is not read; user info and this panel are both fetched again.
        UserManager.instance.UpdateUserBasicInfo(false);
        this.UpdateServerInfo(false);
    }
    
    private void DoCollectLoginBonuse()
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCred", "collect_weekly", null, string.Empty, true);
    }
    public void MCred_collect_weekly(JSONObject serverData)
    {
        UserManager.instance.UpdateUserBasicInfo(false);
        this.UpdateServerInfo(false);
    }
    
    private void UpdateButtons()
    {
        // The button stays enabled while either flag is nonzero.
        if(this.GetIntegerForKey(this.serverDataJSONObject, "can_run_collect_all_bonuses") == 0 &&
            this.GetIntegerForKey(this.serverDataJSONObject, "can_run_collect_login_bonus") == 0)
        {
            this.DisableButton(this.calculateCredButton);
        }
        else
        {
            this.EnableButton(this.calculateCredButton);
        }
    }
    
    public void CalculateCredButtonPushed()
    {
        // Only a flag of exactly 1 sends a request; when both are 1, the login bonus waits for the
        // next press after the reload.
        if(this.GetIntegerForKey(this.serverDataJSONObject, "can_run_collect_all_bonuses") == 1)
        {
            this.DoCollectAllBonuses();
        }
        else if(this.GetIntegerForKey(this.serverDataJSONObject, "can_run_collect_login_bonus") == 1)
        {
            this.DoCollectLoginBonuse();
        }
    }
    
    public void RareBlingButtonPushed()
    {
        PanelsManager.instance.ShowPanel(PanelType.PanelTypeRareBling, null, true, null, null, false);
    }
    
    public void BuyBlingButtonPushed()
    {
        PanelsManager.instance.ShowPanel(PanelType.PanelTypeBlingUpgrades, null, true, null, null, false);
    }
}
