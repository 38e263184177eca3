/*
 * Shows one stored commodity, with its name, quantity and image, and opens popups to sell, trade,
 * use it or hire hustlers to sell it. Every popup reports back to ConfirmButtonClicked. That
 * method adds the commodity id and forwards the fields to the owning table object by SendMessage,
 * choosing the target from the popup identifier. The use action first asks the server for the ways
 * the commodity can be used, then builds the popup list from the reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TableViewCell_StorageCommodity : TableViewCell_General, IDownloadImage, IPopup
{
    [Header("TableViewCell_StorageCommodity")]
    public UITexture commodityImageTexture;
    public UILabel commodityNameLabel;
    public UILabel inStockQuantityValueLabel;
    public GameObject tradeButton;
    public GameObject hireHustlersButton;

    /// <summary>
    /// Shared commodity record from GameManager, looked up by the cell's id; it supplies the image,
    /// name and id used in popups, while quantity and flags come from cellDetails.
    /// </summary>
    private JSONObject commodityDataJSON;

    
    public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
    {
        // The base call comes first because the id is read from cellDetails right after it.
        base.UpdateCell(serverInfo,tableDelegate);

        int commodityUID = GetIntegerForKey(cellDetails, "id");
        commodityDataJSON = GameManager.instance.GetCommodity(commodityUID);

        UpdateLabels();
        UpdateIcons();
        UpdateButtons();
    }
    
    private void GetCommoditiesForUseList()
    {
        Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
		paramsDictionary.Add("commodities_id", GetStringForKey(commodityDataJSON, "id"));

		ServerManager.instance.DoRequest(gameObject, "MUtils", "list_commodities_for_use", paramsDictionary, string.Empty, true);
    }
    
    /// <summary>
    /// Handles the reply to list_commodities_for_use, whose name joins that request's module and
    /// function.
    /// </summary>
    public void MUtils_list_commodities_for_use(JSONObject serverData)
    {
		// The first element of the reply is an object mapping each use identifier to its display
		// text.
		JSONObject useCommoditiesJSONList = serverData[0];
		
		List<string> keys = useCommoditiesJSONList.keys;
		JSONObject useCommoditiesToSend = new JSONObject(JSONObject.Type.OBJECT);
		// Each option carries the commodity name and id as well, so the choice made in the popup
		// can be sent on without this cell's state.
		for (int i = 0; i < keys.Count; i++)
		{
			string key = keys[i];
			JSONObject temp = new JSONObject(JSONObject.Type.OBJECT);
			temp.AddField("identifier", key);
			temp.AddField("text", GetStringForKey(useCommoditiesJSONList, key));
			temp.AddField("commodity_name", GetStringForKey(commodityDataJSON, "name"));
			temp.AddField("commodity_id", GetStringForKey(commodityDataJSON, "id"));
			useCommoditiesToSend.Add(temp);
		}
		
        JSONObject useCommoditListJSON = new JSONObject(JSONObject.Type.OBJECT);
        useCommoditListJSON.AddField("list", useCommoditiesToSend);
        useCommoditListJSON.AddField("commodity_name", GetStringForKey(commodityDataJSON, "name"));

        UseCommodityPopup popup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeUseCommodity, useCommoditListJSON, "use_commodity") as UseCommodityPopup;
        popup.popupInterface = this;
    }
    
    void UpdateLabels()
    {
        commodityNameLabel.text = GetStringForKey(cellDetails, "name");
        // The "n0" format groups digits with no decimals, following the current culture.
        inStockQuantityValueLabel.text = GetIntegerForKey(cellDetails, "quantity").ToString("n0");
    }
    
    void UpdateIcons()
    {
        string imageName = GetStringForKey(commodityDataJSON, "image");
        commodityImageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, false, "default");
    }

    void UpdateButtons()
    {
        if(GetIntegerForKey(cellDetails,"can_trade") == 0)
        {
            //disable trade button
            tradeButton.gameObject.SetActive(false);
        }
        else
        {
            //enable trade button
            tradeButton.gameObject.SetActive(true);
        }

        // A profession of 0 hides the button and a trader shows it; any other profession leaves
        // the button as it was.
        if((int)UserManager.instance.GetProfessionType() == 0)
        {
            //user has no profession
            hireHustlersButton.gameObject.SetActive(false);
        }
        else if(UserManager.instance.GetProfessionType() == ProfessionType.ProfessionTypeTrader)
        {
            //user's profession is trader
            hireHustlersButton.gameObject.SetActive(true);
        }
    }

    public void SellButtonPushed()
    {
        JSONObject popupMessage = new JSONObject(JSONObject.Type.OBJECT);
        string popupLabelText = "To place the "  + GetStringForKey(cellDetails, "name") + " on marketplace, you must enter the values in the fields";
        popupMessage.AddField("body",popupLabelText);
        
        // The identifier "sell" is what ConfirmButtonClicked matches to route the entered values
        // to SellCommodityWithData.
        SellType1Popup popup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeSellType1, popupMessage, "sell") as SellType1Popup;
        popup.popupInterface = this;
    }

    public void UseButtonPushed()
    {
        GetCommoditiesForUseList();
    }

    public void TradeButtonPushed()
    {
        JSONObject popupMessage = new JSONObject(JSONObject.Type.OBJECT);
        string popupLabelText = "To trade " + GetStringForKey(cellDetails,"name") + " you must enter the values in the fields and select your trade partner. (to send as a gift just enter 0 for bag value)";
        popupMessage.AddField("body",popupLabelText);
        
        TradeType1Popup popup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeTradeType1, popupMessage, "trade") as TradeType1Popup;
        popup.popupInterface = this;
    }
    
    public void HireHustlersPushed()
    {
        JSONObject popupMessage = new JSONObject(JSONObject.Type.OBJECT);
        // "C0" formats street_price as a whole amount of the current culture's currency.
        string popupLabelText = GetStringForKey(cellDetails,"name") + " price on the street is " + GetIntegerForKey(cellDetails,"street_price").ToString("C0") +" per bag.";
        popupMessage.AddField("body", popupLabelText);
        // The help text comes from the StoragePanel on the table owner, so this popup needs that
        // component to be present there.
        popupMessage.AddField("info_text", GetStringForKey(tableOwner.GetComponent<StoragePanel>().serverDataJSON, "hustlers_help"));
        
        HireHustlersPopup popup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeHireHustlers, popupMessage, "hire_hustlers") as HireHustlersPopup;
        popup.popupInterface = this;
    }
    
    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if(okClicked)
        {
            if(!paramsDict.ContainsKey("commodities_id"))
            {
                // The id is added only when the popup has not supplied one, so popup values win
                // and a duplicate key never throws.
                paramsDict.Add("commodities_id", GetStringForKey(commodityDataJSON, "id"));
            }
            
            if(sender.identifier == "sell")
            {
                tableOwner.gameObject.SendMessage("SellCommodityWithData", paramsDict);
            }
            else if(sender.identifier == "trade")
            {
                tableOwner.gameObject.SendMessage("TradeCommodityWithData", paramsDict);
            }
            else if(sender.identifier.Equals("use_commodity"))
            {
                string identifier = paramsDict["identifier"];
                // Checks run in order, so an identifier containing both "health" and "heat" goes
                // to the health handler; an identifier matching none of the three sends nothing.
                if(identifier.Contains("health"))
                {
                    tableOwner.gameObject.SendMessage("UseCommodityForHealth", paramsDict);
                }
                else if(identifier.Contains("stamina"))
                {
                    tableOwner.gameObject.SendMessage("UseCommodityForStamina", paramsDict);
                }
                else if(identifier.Contains("heat"))
                {
                    tableOwner.gameObject.SendMessage("UseCommodityForHeat", paramsDict);
                }
            }
            else if(sender.identifier.Equals("hire_hustlers"))
            {
                tableOwner.gameObject.SendMessage("HireHustlersForSellingCommodities",paramsDict);
            }
        }
    }
    
    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        commodityImageTexture.mainTexture = tmpTexture;
    }
}
