/*
 * Shared base for the current and next bling slots: given one item's JSON, it remembers the
 * category and the object to notify, and either fills and shows the item widget or, for a null or
 * empty object, shows the not-owned background instead.
 */
using UnityEngine;

public class BlingUpgradesSubGroupBase : GeneralWidget
{
	[Header("BlingUpgradesSubGroupBase")]
    public GameObject hasBlingWidget;
    public GameObject blingNotOwnBgSprite;
    public UITexture blingImageTexture;
    
    [Header("For testing purpose - Don't modify")]
    public BlingUpgratesType blingUpgratesType;
    public GameObject delegateRef;
    public string blingID;
    
    public void UpdateSubGroupForData(JSONObject dataJSONObject, BlingUpgratesType blingType, GameObject newDelegateRef)
    {
        this.blingUpgratesType = blingType;
        this.delegateRef = newDelegateRef;
        if(!dataJSONObject.IsNull && dataJSONObject.keys.Count > 0)
        {        
            this.UpdateWidget(dataJSONObject);
            
            // Kept so a later confirmed buy or sell can send this id to the delegate object.
            this.blingID = this.GetStringForKey(dataJSONObject, "id");
            
            this.hasBlingWidget.SetActive(true);
            this.blingNotOwnBgSprite.SetActive(false);
            
            this.UpdateIcons(dataJSONObject);
        }
        else
        {
            this.hasBlingWidget.SetActive(false);
            this.blingNotOwnBgSprite.SetActive(true);
        }
    }
    
    public virtual void UpdateIcons(JSONObject dataJSONObject)
    {
        
    }
}
