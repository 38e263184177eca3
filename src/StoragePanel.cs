/*
 * Shows the player's storage: its free and total space, a profession-dependent help text, and a
 * table of stored commodities. UpdateServerInfo requests user_storage_unity, and the reply fills
 * the table, labels and buttons from one stored copy. Commodity table cells call the action
 * methods, which sell, trade, use for health, stamina or heat, or hire hustlers. Each reply
 * reloads the whole storage. A storage upgrade is confirmed through a popup, while the hustler
 * list and history open their own popups.
 */
using System; // für DateTime - Konvertieren in einen String und wieder Zurück
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Storage panel.
/// </summary>
public class StoragePanel : GeneralPanel, IPopup
{
	[Header("StoragePanel")]
	public UILabel freeSpaceValueLabel;
	public UILabel helpTextLabel;
	public UIButton hiredHustlersButton;
	public UIButton hustlersHistoryButton;
	public UISlider tableVerticalSlider;
	/// <summary>
	/// Latest user_storage_unity data; UpdateLabels reads free_space and total_space from it.
	/// </summary>
	public JSONObject serverDataJSON;

	public override string GetPanelTitle()
	{
		return "Storage";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeStorage;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","user_storage_unity",null,string.Empty,true);
	}
	
	public void MUsers_user_storage_unity(JSONObject serverData)
	{				
		// Keeps serverData.Copy() for later reads. It is assigned before UpdateLabels, which
		// depends on it.
		serverDataJSON = serverData.Copy();

		UpdatePanel(serverDataJSON);

		// Rows are the commodities list of the reply, and the slider is then reset to the top.
		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverDataJSON.GetField("commodities").list,this.gameObject);
		tableVerticalSlider.value = 0f;
		
		UpdateLabels();
		UpdateButtons();
	}
	
	void UpgradeStorage()
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","upgrade_storage",null,string.Empty,true);
	}
	
	public void MUsers_upgrade_storage(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}

	public void GetDataForHiredHustlers()
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","list_user_hustlers",null,string.Empty,true);
	}

	public void MUsers_list_user_hustlers(JSONObject serverData)
	{
		// The popup opens only when the first element holds a non-empty list; otherwise pressing
		// the button shows nothing.
		if(serverData[0].list != null)
		{
			List<JSONObject> listOfData = serverData[0].list;
			if(listOfData.Count > 0)
			{
				((HiredHustlersListPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeHiredHustlersList, serverData[0],"default")).popupInterface = this;
			}
		}
	}

    public void GetDataForHiredHustlersHistory()
    {
        // No request is sent here. The class and event names are packed into a JSONObject and
        // handed to the web view popup.
        JSONObject request = new JSONObject();
        request.AddField("class", "MUtils");
        request.AddField("event", "get_user_hustlers_history_unity");
        PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, request, "default");
    }
	
	/// <summary>
	/// Each Do method sends one server event with the dictionary from a table cell. Each reply
	/// handler ignores the payload and reloads the whole storage through UpdateServerInfo, so free
	/// space and the commodity rows refresh together.
	/// </summary>
	public void DoSellCommodity(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MMarketplace","place_commodity",serverRequestDict,string.Empty,true);
	}
	
	public void MMarketplace_place_commodity(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}

	public void DoTradeCommodity(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","trade_commodities",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_trade_commodities(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
	
	public void DoUseCommodityForHealth(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","user_comm_regenerate_health",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_user_comm_regenerate_health(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
				
	public void DoUseCommodityForStamina(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","user_comm_regenerate_stamina",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_user_comm_regenerate_stamina(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
	
	public void DoUseCommodityForHeat(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","user_comm_regenerate_heat",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_user_comm_regenerate_heat(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
	
	public void DoHireHustlersForSellingCommodities(Dictionary<string,string> serverRequestDict)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","hire_hustlers",serverRequestDict,string.Empty,true);
	}
	
	public void MUsers_hire_hustlers(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
	
	
	void UpdateLabels()
	{
		string freeSpace;
		// Both values are formatted with "n0", meaning whole numbers with group separators.
		// Example: 12345 and 50000 show as "12,345 / 50,000" under an English culture.
		ObscuredInt tmpValue = GetIntegerForKey(serverDataJSON,"free_space");
		freeSpace= tmpValue.ToString("n0");
		string totalSpace = GetIntegerForKey(serverDataJSON,"total_space").ToString("n0");
		
		freeSpaceValueLabel.text = freeSpace + " / "+ totalSpace;
		
		// Only Producer and Trader get a help text. For any other profession the label keeps
		// whatever text it had.
		if(UserManager.instance.GetProfessionType() == ProfessionType.ProfessionTypeProducer)
		{
			helpTextLabel.text = "As a Producer you cannot sell your commodities to hustlers.If you want to sell your commodities you have to become a trader by abandoning your Grow House.";
		}
		else if(UserManager.instance.GetProfessionType() == ProfessionType.ProfessionTypeTrader)
		{
			helpTextLabel.text = "You can hire hustlers to go out on the streets and distribute your stuff, sell or trade commodities. Select what you want to sell/trade/distribute.";
		}
	}
	
	void UpdateButtons()
	{
		// The hired hustlers button is hidden for producers and shown for traders, and other
		// professions leave it as it was. The history button is never changed here.
		if(UserManager.instance.GetProfessionType() == ProfessionType.ProfessionTypeProducer)
		{
			hiredHustlersButton.gameObject.SetActive(false);
		}
		else if(UserManager.instance.GetProfessionType() == ProfessionType.ProfessionTypeTrader)
		{
			hiredHustlersButton.gameObject.SetActive(true);
		}
	}
	
	
	#region Button Pressed
	
	/// <summary>
	/// Storage upgrades are confirmed first; the "upgrade" identifier comes back in
	/// ConfirmButtonClicked.
	/// </summary>
	public void UpdateStorageButtonPushed()
	{
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, "Are you sure you want to upgrade your storage?", "upgrade", "OK", "Cancel", "Result");			
		confirmPopup.popupInterface = this;
	}
	
	public void HiredHustlersButtonPushed()
	{
		GetDataForHiredHustlers();
	}
	
	public void HustlersHistoryButtonPushed()
	{
		GetDataForHiredHustlersHistory();
	}

	#endregion
	
	
	#region CommoditiesTableView methods

	/// <summary>
	/// Called by commodity table cells. Each forwards the dictionary unchanged to its Do method.
	/// </summary>
	public void SellCommodityWithData(Dictionary<string,string> serverRequestDict)
	{
		DoSellCommodity(serverRequestDict);
	}

	public void TradeCommodityWithData(Dictionary<string,string> serverRequestDict)
	{
		DoTradeCommodity(serverRequestDict);
	}
	
	public void UseCommodityForHealth(Dictionary<string,string> serverRequestDict)
	{
		DoUseCommodityForHealth(serverRequestDict);
	}

	public void UseCommodityForStamina(Dictionary<string,string> serverRequestDict)
	{
		DoUseCommodityForStamina(serverRequestDict);
	}

	public void UseCommodityForHeat(Dictionary<string,string> serverRequestDict)
	{
		DoUseCommodityForHeat(serverRequestDict);
	}
		
	public void HireHustlersForSellingCommodities(Dictionary<string,string> serverRequestDict)
	{
		DoHireHustlersForSellingCommodities(serverRequestDict);
	}
	#endregion 
    

	#region Popups
	
	/// <summary>
	/// Only OK on the "upgrade" popup acts; Cancel does nothing.
	/// </summary>
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string,string> paramsDict)
	{
		if(okClicked)
		{
			if(sender.identifier == "upgrade")
			{
				UpgradeStorage();
			}
		}  
	}
	
	#endregion
}
