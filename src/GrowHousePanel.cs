/*
 * Shows and drives a player's grow house from server data. UpdateServerInfo requests the state,
 * and MUsers_user_grow_house stores the reply, sets the profession and rebuilds the controls
 * through UpdatePanel from the production level and the "active" flag. Buying, upgrading,
 * abandoning, starting and stopping each send one request, and each reply triggers a full reload.
 * Upgrade and abandon go through a confirm popup that reports back in ConfirmButtonClicked. Start
 * goes through the commodity table and NewCommodityHasBeenSelected. While production runs,
 * UpdateTimer counts down to next_update_date once per second.
 */
using System; // für DateTime - Konvertieren in einen String und wieder Zurück
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GrowHousePanel : GeneralPanel, IPopup
{
	public UIButton upgradeGrowHouseButton;
	public UIButton stopStartProductionButton;
	public UIButton abandonGrowHouseButton;
	public UILabel growHouseHelpText;
	public UILabel productionTimerLabel;
	public UILabel currentLevelLabel;
	
	public UILabel commodityInProductionLabel;
		
	public UIPanel commoditiesTable;
	
	
	/// <summary>
	/// Latest user_grow_house reply. UpdatePanel reads its dates from here, and the confirm popups
	/// and commodity table take their texts and rows from it, so it must be set before any of them
	/// run.
	/// </summary>
	private JSONObject growHouseData;
	/// <summary>
	/// True only when the reply's "active" field is exactly "1". It decides whether the start/stop
	/// button opens the commodity table or stops production, and whether the timer keeps ticking.
	/// </summary>
	private bool growHouseIsActive;
	private bool commoditiesTableIsActive;
	
	/// <summary>
	/// Time left until next_update_date; UpdateTimer lowers it by one second per tick.
	/// </summary>
	private TimeSpan remainingTime;
	
	void Start()
	{

	}
	
	public override string GetPanelTitle()
	{
		return "Grow House";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeGrowHouse;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","user_grow_house",null,string.Empty,true);
	}
	
	public void MUsers_user_grow_house(JSONObject serverData)
	{
		growHouseData = serverData;

		// The profession is taken from every reply, so panels that read it from UserManager, such
		// as the storage panel, follow what the server reports.
		UserManager.instance.SetProfessionType(GetStringForKey(serverData,"user_profession"));
		
		UpdatePanel(growHouseData);
	}
	
	public void DoUpgradeGrowHouse()
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","add_grow_house",null,string.Empty,true);
	}
	
	/// <summary>
	/// Reloads so the new level shows, whether or not production is running.
	/// </summary>
	public void MUsers_add_grow_house(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
		
	public void DoAbandonGrowHouse()
	{
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","abandon_grow_house",null,string.Empty,true);
	}
	
	public void MUsers_abandon_grow_house(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
	
	/// <summary>
	/// Like the other action replies here, this ignores its payload and re-requests the whole
	/// state.
	/// </summary>
	public void MUsers_start_production(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
	
	public void MUsers_stop_production(JSONObject serverData)
	{
		UpdateServerInfo(false);
	}
	
	/// <summary>
	/// Hides every control that depends on state so UpdatePanel can switch on only what applies.
	/// The level label and help text are always overwritten instead.
	/// </summary>
	void ResetUI()
	{
		stopStartProductionButton.gameObject.SetActive(false);
		abandonGrowHouseButton.gameObject.SetActive(false);
		commodityInProductionLabel.gameObject.SetActive(false);
		upgradeGrowHouseButton.gameObject.SetActive(false);
		productionTimerLabel.gameObject.SetActive(false);
		ShowCommoditiesTable(false);
	}
	
	public void UpdatePanel(JSONObject serverData)
	{
		ResetUI();
		
		base.UpdatePanel(serverData);
		
		growHouseIsActive = false;
		if( GetStringForKey(serverData,"active") == "1")
		{
			growHouseIsActive = true;
			
			// Both dates are read from the stored reply. Example: server_date_now 12:00:00 and
			// next_update_date 12:30:00 give a remainingTime of 00:30:00.
			DateTime serverTime = DateTime.Parse(GetStringForKey(growHouseData,"server_date_now"));
			DateTime activationDate = DateTime.Parse(GetStringForKey(growHouseData,"next_update_date"));
			
			remainingTime = activationDate - serverTime;
		}
		
		int currentLevel = GetIntegerForKey(serverData,"production_level");
		currentLevelLabel.text = "Current Level   " + currentLevel.ToString();
				
		// Level 0 means no grow house. The upgrade button becomes the buy button, and the method
		// returns before start/stop and abandon are shown, so ResetUI leaves them hidden.
		if(currentLevel == 0)
		{
			upgradeGrowHouseButton.gameObject.GetComponentInChildren<UILabel>(true).text = "Buy Grow House";
			growHouseHelpText.text = "You don't have an active Grow House.";
			upgradeGrowHouseButton.gameObject.SetActive(true);
			return;
		}
		
		
		// Set on every refresh because the level-0 branch may have left the buy text on this
		// button.
		upgradeGrowHouseButton.gameObject.GetComponentInChildren<UILabel>(true).text = "Upgrade";
		
		stopStartProductionButton.gameObject.SetActive(true);
		abandonGrowHouseButton.gameObject.SetActive(true);
		upgradeGrowHouseButton.gameObject.SetActive(true);
		
		// Owned but stopped: the button reads Start Production, and no timer or commodity label is
		// shown.
		if(!growHouseIsActive){
			stopStartProductionButton.gameObject.GetComponentInChildren<UILabel>().text = "Start Production";
			growHouseHelpText.text = "Production is currently stopped!";
			return;
		}
		
		stopStartProductionButton.gameObject.GetComponentInChildren<UILabel>().text = "Stop Production";
		// Looks up the produced commodity by commodities_id to name it in the help text and the
		// producing label.
		JSONObject commodityData = GameManager.instance.GetCommodity(GetIntegerForKey(serverData,"commodities_id"));
		growHouseHelpText.text = "You produce " + GetStringForKey(serverData,"bags_per_hour") + " units of " + GetStringForKey(commodityData,"name") + " every hour";
		
		commodityInProductionLabel.text = "Producing: " + GetStringForKey(commodityData,"name");
		commodityInProductionLabel.gameObject.SetActive(true);
		
		// Cancels any pending UpdateTimer before starting a new chain. Without this, each refresh
		// would add another one-second chain and the countdown would drop several seconds per
		// second.
		CancelInvoke();
		UpdateTimer();
		productionTimerLabel.gameObject.SetActive(true);
	}
	
	public void UpgradeGrowHouseButtonPushed()
	{
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(growHouseData,"confirm_upgrade"), "upgrade", "OK", "Cancel", "Result");			
		confirmPopup.popupInterface = this;
		ShowCommoditiesTable(false);
	}
	
	/// <summary>
	/// When stopped, the button toggles the commodity table, and NewCommodityHasBeenSelected then
	/// starts production with the chosen id. When running, it stops production at once, with no
	/// confirm popup.
	/// </summary>
	public void StopStartProductionButtonPushed()
	{
		if(!growHouseIsActive){
			ShowCommoditiesTable(!commoditiesTableIsActive);
		}
		else{
			ServerManager.instance.DoRequest(this.gameObject,"MUsers","stop_production",null,string.Empty,true);
		}
	}
	
	public void AbandonGrowHouseButtonPushed()
	{
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(growHouseData,"confirm_abandon"), "abandon", "OK", "Cancel", "Result");			
		confirmPopup.popupInterface = this;
		ShowCommoditiesTable(false);
	}
	
    void ShowCommoditiesTable(bool show)
	{
		commoditiesTableIsActive = show;
		if(show){
			commoditiesTable.gameObject.SetActive(true);
			// Rows come from commodities_grow_house in the stored reply, with this panel passed as
			// the owner.
			this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(GetDictionaryForKey(growHouseData,"commodities_grow_house"),this.gameObject);
		}
		else{
			commoditiesTable.gameObject.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Hides the table and sends start_production with the chosen id. The reply reloads the panel,
	/// which then shows the running state.
	/// </summary>
	public void NewCommodityHasBeenSelected(string commodityID)
	{
		ShowCommoditiesTable(false);
			
		Dictionary<string,string> tempDict = new Dictionary<string, string>();
		tempDict.Add("commodities_id",commodityID);
		ServerManager.instance.DoRequest(this.gameObject,"MUsers","start_production",tempDict,string.Empty,true);
	}
	
	
	/// <summary>
	/// The identifiers match those passed to ShowPopup in the two button handlers. Cancel, or any
	/// other identifier, does nothing.
	/// </summary>
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string,string> paramsDict)
	{
		if(okClicked){
			if(sender.identifier == "upgrade"){
				DoUpgradeGrowHouse();
			}
			else if(sender.identifier == "abandon"){
				DoAbandonGrowHouse();
			}
		}
	}
	
	/// <summary>
	/// Shows remainingTime. While the panel is active in the hierarchy, production runs and time is
	/// left, it subtracts one second and schedules itself again one second later. Example: 00:00:02
	/// shows, then 00:00:01, then 00:00:00, where the chain stops. Hiding the panel also ends the
	/// chain, and only a new UpdatePanel restarts it.
	/// </summary>
	void UpdateTimer()
	{
		productionTimerLabel.text = remainingTime.ToString();
		
		if(this.gameObject.activeInHierarchy && growHouseIsActive && remainingTime.TotalSeconds > 0){
			remainingTime = TimeSpan.FromSeconds(remainingTime.TotalSeconds - 1);
			this.Invoke("UpdateTimer",1f);
		}
	}
}
