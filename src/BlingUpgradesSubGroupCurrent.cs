/*
 * The owned-item slot of a bling category: it shows the item's sell image and, on the sell button,
 * asks for confirmation in a popup; only an OK on that popup forwards the stored bling id to the
 * delegate object's SellButtonPushed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlingUpgradesSubGroupCurrent : BlingUpgradesSubGroupBase, IDownloadImage, IPopup
{
    public override void UpdateIcons(JSONObject dataJSONObject)
    {
        string imgURLString = this.GetStringForKey(dataJSONObject, "sell_image");
        
        // This object is passed to GetImage, and its ImageLoaded puts a received texture on the
        // same widget.
        this.blingImageTexture.mainTexture = GameManager.instance.GetImage(imgURLString, this, false, "default");
    }
    
    public void SellButtonPushed()
    {
        string blingText = string.Empty;
        
        // Picks the noun for the prompt, e.g. a car category gives "Are you sure you want to sell
        // this car?"; any other category value leaves the noun empty.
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
        
        string messageString = "Are you sure you want to sell this " + blingText + "?";
        ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, messageString, "confirm", "OK", "Cancel", "Result");
        confirmPopup.popupInterface = this;
    }
    
#region IDownloadImage

    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        this.blingImageTexture.mainTexture = tmpTexture;
    }
    
    /// <summary>
    /// Called by the popup; the identifier check matches the "confirm" tag given when the popup was
    /// shown.
    /// </summary>
    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if(okClicked)
        {
            if(sender.identifier == "confirm")
            {
                this.delegateRef.SendMessage("SellButtonPushed", this.blingID);
            }
        }
    }

#endregion
}
