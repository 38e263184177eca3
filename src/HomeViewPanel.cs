/*
 * Requests the home screen data, and on each response updates the announcement banners, may show
 * an ad, and registers for notifications once. firstStart counts responses: 0 before the first, 1
 * after it, 2 from the second on.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class HomeViewPanel : GeneralPanel {
    private int firstStart = 0;

    public override string GetPanelTitle() { return "Home"; }
    public override PanelType GetPanelType() { return PanelType.PanelTypeHomeView; }

    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        var map = new System.Collections.Generic.Dictionary<string, string>();
        // Only the first request reports gameStart as 1.
        if (firstStart == 0)
        {
            map.Add("gameStart", "1");
        }
        else
        {
            map.Add("gameStart", "0");
        }
        ServerManager.instance.DoRequest(gameObject, "MUsers", "show_home", map, string.Empty, false);
    }
        
    public void MUsers_show_home(JSONObject serverData)
    {
        if (serverData.HasField("top_banners"))
        {
            PanelsManager.instance.UpdateAnnoucementPanel(serverData.GetField("top_banners"));
        }
        // No ad on the first response; later responses show one when the server sets show_ad to 1
        // and an ad is ready.
        if (firstStart > 0 && GetIntegerForKey(serverData, "show_ad") == 1)
        {
            if (Advertisement.IsReady())
            {
                GameManager.instance.restartApp = false;
                Advertisement.Show();
            }
            else
            {
                LogWarning("Tried to show ad but none available");
            }
        }        
        // Tested before the 0 check so that one response advances the counter only one step;
        // notifications are registered on the second response.
        if (firstStart == 1)
        {
            firstStart = 2;
            GameManager.instance.RegisterForNotifications();
        }
        if (firstStart == 0)
        {
            firstStart = 1;
        }
    }

    private System.Collections.IEnumerator ShowAdWhenReady()
    {
        GeneralScript.Log("Coroutine show ad");
        while (!Advertisement.IsReady())
        {
            yield return null;
        }
        Advertisement.Show();
    }
}
