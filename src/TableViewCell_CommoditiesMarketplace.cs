/*
 * Marketplace listing row that fills the total price, owner avatar, commodity icon and a live
 * countdown from the listing data. It shows Cancel to the listing's owner and Buy to anyone else.
 * Both buttons send the listing's id as marketplace_id to the MMarketplace server module, and the
 * matching reply handlers ask the table's owner object to run UpdateServerInfo(false). The
 * countdown is held in remainingTime and stepped down by UpdateTimer, which reschedules itself
 * with Invoke once a second.
 */
using System;
using System.Collections.Generic;

public class TableViewCell_CommoditiesMarketplace : TableViewCell_General, IDownloadImage
{
    [UnityEngine.Header("TableViewCell_CommoditiesMarketplace")]
    public UILabel timerLabel;
    public UILabel totalPriceValueLabel;
    public UIButton cancelButton;
    public UIButton buyButton;
    public UITexture commodityIconTexture;
    public UITexture ownerAvatarTexture;
    
    private TimeSpan remainingTime;
    
    public override void UpdateCell(JSONObject serverInfo, UnityEngine.GameObject tableDelegate)
    {
        base.UpdateCell(serverInfo, tableDelegate);

        // DateTime.Parse throws FormatException on a string it can't read, which would stop the
        // fill before the timer, labels and buttons are set.
        DateTime startDate = DateTime.Parse(GetStringForKey(cellDetails, "start_date"));
        DateTime expiryDate = DateTime.Parse(GetStringForKey(cellDetails, "expiry_date"));
        
        // The server's remaining seconds seed the local countdown; 90 gives 00:01:30.
        remainingTime = TimeSpan.FromSeconds(GetIntegerForKey(cellDetails, "time_remaining"));
        // Starts the once-per-second self-rescheduling countdown, cancelling one still pending from
        // an earlier fill of this row so only one runs.
        CancelInvoke("UpdateTimer");
        UpdateTimer();
        
        UpdateLabels();
        UpdateIcons();
        UpdateButtons();
    }

    
    private void DoBuyCommodity(Dictionary<string, string> serverRequest)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MMarketplace", "buy_commodity", serverRequest);
    }
    
    public void MMarketplace_buy_commodity(JSONObject serverData)
    {
        tableOwner.SendMessage("UpdateServerInfo", false);
    }
    
    private void DoCancelOrder(Dictionary<string, string> serverRequest)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MMarketplace", "cancel_entry", serverRequest);
    }
    
    public void MMarketplace_cancel_entry(JSONObject serverData)
    {
        tableOwner.SendMessage("UpdateServerInfo", false);
    }
    
    void UpdateLabels()
    {
        // Product is computed in long, so quantity times unit price above about 2.1 billion does
        // not wrap; 5 units at 1200 shows "$6,000".
        int quantity = GetIntegerForKey(cellDetails, "quantity");
        int unitPrice = GetIntegerForKey(cellDetails, "unit_price");
        
        totalPriceValueLabel.text = "$" + ((long)quantity * unitPrice).ToString("n0");
    }
    
    void UpdateIcons()
    {
        // The icon comes from the commodity record looked up by commodities_id, while the avatar
        // URL comes from the listing itself.
        JSONObject commodity = GameManager.instance.GetCommodity(GetIntegerForKey(cellDetails, "commodities_id"));
        
        string imageURL = GetStringForKey(cellDetails, "avatar");
        
        ownerAvatarTexture.mainTexture = GameManager.instance.GetImage(imageURL, this, true, "avatar");
        
        imageURL = GetStringForKey(commodity, "image");
        commodityIconTexture.mainTexture = GameManager.instance.GetImage(imageURL, this, false, "commodity");
    }
    
    void UpdateButtons()
    {
        // The owner id is compared as a string with the current user's id, so exactly one of the
        // two buttons ends up visible.
        if(GetStringForKey(cellDetails, "owner_id").Equals(UserManager.instance.GetUserID().ToString()))
        {
            cancelButton.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);
        }
        else
        {
            cancelButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);
        }
    }
    
    public void CancelButtonPushed()
    {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        serverRequest.Add("marketplace_id", GetStringForKey(cellDetails, "id"));
        
        DoCancelOrder(serverRequest);
    }
    
    public void BuyButtonPushed()
    {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();
        serverRequest.Add("marketplace_id", GetStringForKey(cellDetails, "id"));

        DoBuyCommodity(serverRequest);
    }
    
    public void GoToProfileButtonPushed()
    {
        // Another seller's listing opens their profile by owner_id; your own listing opens your
        // profile panel.
        if(!GetStringForKey(cellDetails, "owner_id").Equals(UserManager.instance.GetUserID().ToString()))
        {
            PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "owner_id"));
        }
        else
        {
            PanelsManager.instance.ShowPanel(PanelType.PanelTypeMyProfile);
        }
    }
    
    void UpdateTimer()
    {
        // TimeSpan's default format is hh:mm:ss, so 3 seconds reads 00:00:03 and counts down to
        // 00:00:00, where rescheduling ends.
        timerLabel.text = remainingTime.ToString();
        
        // The countdown also stops when the row is inactive in the hierarchy, and once stopped it
        // restarts only on the next UpdateCell.
        if(this.gameObject.activeInHierarchy && remainingTime.TotalSeconds > 0)
        {
            remainingTime = TimeSpan.FromSeconds((remainingTime.TotalSeconds - 1));
            
            Invoke("UpdateTimer", 1f);
        }
    }
    
    public void ImageLoaded(UnityEngine.Texture2D tmpTexture, string identifier)
    {
        // Identifiers match the tags passed to GetImage in UpdateIcons; any other identifier is
        // ignored.
        switch(identifier)
        {
            case "commodity":
                commodityIconTexture.mainTexture = tmpTexture;
                break;
            case "avatar":
                ownerAvatarTexture.mainTexture = tmpTexture;
                break;
        }
    }
}
