/*
 * The next-purchase slot of a bling category: it shows the item's buy image and, on the buy
 * button, asks for confirmation in a popup; only an OK on that popup forwards the stored bling id
 * to the delegate object's BuyButtonPushed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlingUpgradesSubGroupNext : BlingUpgradesSubGroupBase, IDownloadImage, IPopup
{
    public override void UpdateIcons(JSONObject dataJSONObject)
    {
        string imgURLString = this.GetStringForKey(dataJSONObject, "buy_image");
        
        // This object is handed to GetImage, and its ImageLoaded later places a received texture
        // on the same widget.
        this.blingImageTexture.mainTexture = GameManager.instance.GetImage(imgURLString, this, false, "default");
    }
    
    public void BuyButtonPushed()
    {
        string blingText = string.Empty;
        
        // Chooses the noun for the prompt, e.g. a house category gives "Are you sure you want to
        // buy this house?"; a category outside these four leaves the noun empty.
        switch(this.blingUpgratesType)
        {
            case(BlingUpgratesType.BlingUpgratesTypeWatches):
            {
                blingText = "watch";
            }
            break;
            
            case(BlingUpgratesType.BlingUpgratesTypeCars):
            {
                blingText = "car";
            }
            break;
            
            case(BlingUpgratesType.BlingUpgratesTypeHouses):
            {
                blingText = "house";
            }
            break;
            
            case(BlingUpgratesType.BlingUpgratesTypeBusinesses):
            {
                blingText = "business";
            }
            break;
        }
        
        string messageString = "Are you sure you want to buy this " + blingText + "?";
        ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, messageString, "confirm", "OK", "Cancel", "Result");
        confirmPopup.popupInterface = this;
    }
    
#region IDownloadImage

    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        this.blingImageTexture.mainTexture = tmpTexture;
    }
    
    /// <summary>
    /// Answer from the popup; the identifier check matches the "confirm" tag set when it was shown.
    /// </summary>
    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if(okClicked)
        {
            if(sender.identifier == "confirm")
            {
                this.delegateRef.SendMessage("BuyButtonPushed", this.blingID);
            }
        }
    }

#endregion
}
