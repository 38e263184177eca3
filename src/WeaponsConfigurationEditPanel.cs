/*
 * Edits one weapons configuration across three tabs (weapons, protection items, jail weapons),
 * each with its own table. It keeps running totals of attack, defence, jail attack, jail defence
 * and used slots. UpdateServerInfo parses the configuration passed in, fills the info labels and
 * selects the first tab. Each tab is fetched from the server only while its reset flag is "1";
 * later switches just show the table. Item cells report changes through ItemValuesChanged, which
 * records one change per item and updates the totals. Saving or resetting goes through a popup,
 * and either server reply returns to the configuration list panel.
 */
using System;
using System.Collections.Generic;

public class WeaponsConfigurationEditPanel : GeneralPanel, IWepConfigEditCell, IPopup {

	[UnityEngine.Header("WeaponsConfigurationEditPanel")]
	public UIButton saveConfigurationButton;

	[UnityEngine.Header("Top Menu")]
	public UnityEngine.GameObject topMenu;

	[UnityEngine.Header("Tables")]
	private Dictionary<string, UnityEngine.GameObject> tablesDictionary;
	/// <summary>
	/// Last server response per tab id, replaced on each fetch and cleared when the panel is
	/// reopened.
	/// </summary>
	private Dictionary<string, JSONObject> tablesDataDictionary;
	public UnityEngine.GameObject weaponsTableObj;
	public UnityEngine.GameObject protectionItemsTableObj;
	public UnityEngine.GameObject jailWeaponsTableObj;

	[UnityEngine.Header("Info Panel")]
	public UILabel attDefValueLabel;
	public UILabel inJailAttDefValueLabel;
	public UILabel slotsValueLabel;

	private string configID;
	private JSONObject receivedDataFromParent;

	private string activeMenuID = "-1";
	/// <summary>
	/// Pending item changes, at most one JSON object per items_id, sent as config_details on save.
	/// </summary>
	private System.Collections.ArrayList configChangesArray;
	private JSONObject buttonsList;
	/// <summary>
	/// Maps tab id to "1" when the tab must be fetched again, or to "0" once its data has arrived.
	/// </summary>
	private Dictionary<string, string> submenusResetStatusDict;

	/// <summary>
	/// Current totals shown in the info panel; ItemValuesChanged adds deltas to them.
	/// </summary>
	private int attackValue;
	private int defenceValue;
	private int inJailAttackValue;
	private int inJailDefenceValue;
	private int usedSlotsValue;

	public override string GetPanelTitle(){
		return "Edit Configuration";
	}

	public override PanelType GetPanelType(){
		return PanelType.PanelTypeWeaponsConfigurationEdit;
	}
	
	public override void UpdateServerInfo(string data){
		// Save stays disabled until an item change enables it. InitVariables must run before the
		// dictionaries below are used.
		DisableButton(saveConfigurationButton);
		InitVariables();
		this.receivedDataFromParent = new JSONObject(data, -2, false, false);
		UpdatePanel(receivedDataFromParent);
		UpdateConfigurationInfoPanelValues(receivedDataFromParent);
		this.configID = GetStringForKey(receivedDataFromParent, "config_id");
		// On a later visit activeMenuID is put back to "-1" so ButtonClicked("1") is not skipped
		// by its same-tab check. All tabs are flagged for refetch, and earlier changes and cached
		// data are dropped. The first visit instead builds the table map and the menu, which
		// registers the flags.
		if (!activeMenuID.Equals("-1")) {
			activeMenuID = "-1";
			UpdateSubMenuResetStatusForID("-1", "1");
			ClearConfigChangesArray();
			ClearTableDataDictionary();
			topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
			ButtonClicked("1");
		} else {
			ConstructTablesDictionary();
			ConstructTopMenu();
		}
	}

	public void RefreshServerData(){
		// Tables stay hidden while the request is pending; the response shows the active one
		// again.
		HideAllTables();
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		serverRequestDict.Add("items_type_id", activeMenuID);
		serverRequestDict.Add("config_id", configID);
		ServerManager.instance.DoRequest(gameObject, "MSetupConfig", "user_all_items_on_config_unity", serverRequestDict, string.Empty, true);
	}

	private void MSetupConfig_user_all_items_on_config_unity(JSONObject serverData){
		// Marking the tab "0" means switching back to it later shows the loaded table without a
		// new request.
		UpdateSubMenuResetStatusForID(activeMenuID, "0");
		List<JSONObject> tableDataArray = serverData.list;
		ReloadTable(tableDataArray);
		SetTableDataForID(activeMenuID, serverData);
	}

	void DoSaveConfiguration(Dictionary<string, string> requestDictionary){
		ServerManager.instance.DoRequest(gameObject, "MSetupConfig", "save_user_config_unity", requestDictionary, string.Empty, true);
	}

	private void MSetupConfig_save_user_config_unity(JSONObject serverData){
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeWeaponsConfigurationList, null, true, null, null, false);
	}

	private void UpdateConfigurationInfoPanelValues(JSONObject configInfoData){
		attackValue = GetIntegerForKey(configInfoData, "attack");
		defenceValue = GetIntegerForKey(configInfoData, "defence");
		inJailAttackValue = GetIntegerForKey(configInfoData, "jail_attack");
		inJailDefenceValue = GetIntegerForKey(configInfoData, "jail_defence");
		usedSlotsValue = GetIntegerForKey(configInfoData, "slots");
		UpdateConfigurationInfoPanel();
	}

	private void UpdateConfigurationInfoPanel(){
		// "n0" formats with group separators and no decimals under the current culture, for
		// example 12345 as "12,345" in English cultures. The slot total comes from UserManager.
		attDefValueLabel.text =  attackValue.ToString("n0") + "/" + defenceValue.ToString("n0");
		inJailAttDefValueLabel.text = inJailAttackValue.ToString("n0") + "/" + inJailDefenceValue.ToString("n0");
		slotsValueLabel.text = usedSlotsValue.ToString("n0") + "/" + UserManager.instance.slotsTotal.ToString("n0");
	}

	private void ConstructTablesDictionary(){
		tablesDictionary.Add("1", weaponsTableObj);
		tablesDictionary.Add("2", protectionItemsTableObj);
		tablesDictionary.Add("5", jailWeaponsTableObj);
	}

	/// <summary>
	/// Only ids "1", "2" and "5" fill a table, each passing this panel as the table's owner.
	/// </summary>
	private void ReloadTable(List<JSONObject> tableDataArray){
		ShowActiveTable();
		if (activeMenuID.Equals("1")) {
			weaponsTableObj.GetComponent<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableDataArray, gameObject);
		} else if (activeMenuID.Equals("2")) {
			protectionItemsTableObj.GetComponent<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableDataArray, gameObject);
		} else if (activeMenuID.Equals("5")) {
			jailWeaponsTableObj.GetComponent<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableDataArray, gameObject);
		}
	}

	private void HideAllTables(){
		foreach(string tableID in tablesDictionary.Keys){
			UnityEngine.GameObject tableGO = tablesDictionary[tableID];
			tableGO.SetActive(false);
		}
	}

	private void ShowActiveTable(){
		foreach(string tableID in tablesDictionary.Keys){
			if (tableID.Equals(activeMenuID)) {
				UnityEngine.GameObject tableGO = tablesDictionary[tableID];
				tableGO.SetActive(true);
			}
		}
	}

	private void SetTableDataForID(string tableID, JSONObject serverData){
		if (tablesDataDictionary.ContainsKey(tableID)) {
			tablesDataDictionary[tableID] = serverData.Copy();
		} else {
			tablesDataDictionary.Add(tableID, serverData);
		}
	}

	private JSONObject GetTableDataForID(string tableID){
		JSONObject serverData = new JSONObject(JSONObject.Type.OBJECT);
		if (tablesDataDictionary.ContainsKey(tableID)) {
			serverData = tablesDataDictionary[tableID];
		}
		return serverData;
	}

	private void ClearTableDataDictionary(){
		if (tablesDataDictionary != null) {
			tablesDataDictionary.Clear();
		}
	}

	private void ConstructTopMenu(){
		JSONObject weaponsJSON = new JSONObject(JSONObject.Type.OBJECT);
		weaponsJSON.AddField("id", "1");
		weaponsJSON.AddField("title", "Weapons");
		// Every tab starts flagged "1" so its first selection fetches from the server.
		submenusResetStatusDict.Add("1", "1");
		JSONObject protectionItemsJSON = new JSONObject(JSONObject.Type.OBJECT);
		protectionItemsJSON.AddField("id", "2");
		protectionItemsJSON.AddField("title", "Protection Items");
		submenusResetStatusDict.Add("2", "1");
		JSONObject jailWeaponsJSON = new JSONObject(JSONObject.Type.OBJECT);
		jailWeaponsJSON.AddField("id", "5");
		jailWeaponsJSON.AddField("title", "Jail Weapons");
		submenusResetStatusDict.Add("5", "1");
		buttonsList = new JSONObject(JSONObject.Type.ARRAY);
		buttonsList.Add(weaponsJSON);
		buttonsList.Add(protectionItemsJSON);
		buttonsList.Add(jailWeaponsJSON);
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(buttonsList, gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
		topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
		// activeMenuID is still "-1" here, so this first click fetches the weapons tab.
		ButtonClicked("1");
	}

	public void ButtonClicked(string typeID){
		if (!activeMenuID.Equals(typeID)) {
			activeMenuID = typeID;
			// activeMenuID must be one of the keys ConstructTopMenu registered, since the flag
			// lookup indexes the dictionary directly. A tab that is already loaded is only shown
			// again.
			if (CanResetDataForSubmenu()) {
				RefreshServerData();
			} else {
				HideAllTables();
				ShowActiveTable();
			}
		}
	}

	public void ResetButtonPushed(){
		ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, "This will remove all the items from the configuration. Do you want to continue?", "reset", "OK", "Cancel", "Result");
		popup.popupInterface = this;
	}

	public void SaveConfigurationButtonPushed(){
		TextFieldType3Popup tf3Popup = (TextFieldType3Popup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeTextFieldType3, string.Empty, "config_name", "OK", "Cancel", "Result");
		tf3Popup.popupInterface = this;
		tf3Popup.UpdateTitleLabel("Set Configuration Name");
		tf3Popup.UpdatOkButtonLabel("Save");
		tf3Popup.UpdateBodyTextLabel("You can choose to keep the old name or change it with a new one.");
		tf3Popup.UpdatTextFieldValue(GetStringForKey(receivedDataFromParent, "name"));
		// The text field starts with the current name and takes at most 25 characters. Its value
		// returns in paramsDict under textfield_value.
		tf3Popup.SetTheMaximumCharsAllowed(25);
	}


	private void InitVariables(){
		if (configChangesArray == null) {
			configChangesArray = new System.Collections.ArrayList();
		}
		if (submenusResetStatusDict == null) {
			submenusResetStatusDict = new Dictionary<string, string>();
		}
		if (tablesDictionary == null) {
			tablesDictionary = new Dictionary<string, UnityEngine.GameObject>();
		}
		if(tablesDataDictionary == null){
			tablesDataDictionary = new Dictionary<string, JSONObject>();
		}
	}

	private void ClearConfigChangesArray(){
		if (configChangesArray != null) {
			configChangesArray.Clear();
		}
		DisableButton(saveConfigurationButton);
	}

	private JSONObject GetConfigChangesArrayAsJSONObject(){
		JSONObject jsonDataArray = new JSONObject(JSONObject.Type.ARRAY);
		for (int j = 0; j < configChangesArray.Count; j++) {
			JSONObject changeObject = configChangesArray[j] as JSONObject;
			jsonDataArray.Add(changeObject.Copy());
		}
		return jsonDataArray;
	}

	private void AddUpdateConfigChangesDictionary(int amount, int totalAmount, string itemID){
		// If several entries had the same id, the last one found is removed. The new entry is
		// always appended, so changing item A again in [A, B] gives [B, A] with A's latest
		// amounts.
		int foundObjectIndex = -1;
		for (int i = 0; i < configChangesArray.Count; i++) {
			JSONObject changesObject = configChangesArray[i] as JSONObject;
			if (GetStringForKey(changesObject, "items_id").Equals(itemID)) {
				foundObjectIndex = i;
			}
		}
		if (foundObjectIndex > -1) {
			configChangesArray.RemoveAt(foundObjectIndex);
		}
		JSONObject newChangesObject = new JSONObject(JSONObject.Type.OBJECT);
		newChangesObject.AddField("amount", amount);
		newChangesObject.AddField("total_amount", totalAmount);
		newChangesObject.AddField("items_id", itemID);
		configChangesArray.Add(newChangesObject);
	}

	private void UpdateSubMenuResetStatusForID(string menuID, string resetValue){
		if (menuID.Equals("-1")) {
			// Tab id "-1" means every tab. The keys are copied first so the loop does not
			// enumerate the dictionary while assigning into it.
			List<string> tmpKeys = new List<string>(submenusResetStatusDict.Keys);
			foreach (string key in tmpKeys) {
				submenusResetStatusDict[key] = resetValue;
			} 
		} else if (submenusResetStatusDict.ContainsKey(menuID)) {
			submenusResetStatusDict[menuID] = resetValue;
		}
	}

	private bool CanResetDataForSubmenu(){
		if (submenusResetStatusDict[activeMenuID].Equals("1")) {
			return true;
		}
		return false;
	}


	public void ItemValuesChanged(int deltaAtt, int deltaDef, int deltaSlots, int amount, int totalAmount, string itemID){
		AddUpdateConfigChangesDictionary(amount, totalAmount, itemID);
		EnableButton(saveConfigurationButton);
		JSONObject newValuesJSON = new JSONObject(JSONObject.Type.OBJECT);
		// On the jail tab the deltas go to the jail values and normal attack and defence are
		// copied unchanged; on the other tabs it is the reverse. Slots change on every tab. For
		// example, attack 100 with deltaAtt 5 on the weapons tab yields 105, which is stored back
		// through UpdateConfigurationInfoPanelValues, so the next delta starts from 105.
		if (activeMenuID.Equals("5")) { //if it is jail weapon list
			newValuesJSON.AddField("attack", attackValue.ToString());
			newValuesJSON.AddField("defence", defenceValue.ToString());
			int newJailAtt = inJailAttackValue + deltaAtt;
			newValuesJSON.AddField("jail_attack", newJailAtt.ToString());
			int newJailDef = inJailDefenceValue + deltaDef;
			newValuesJSON.AddField("jail_defence", newJailDef.ToString());
		} else {
			int newAtt = attackValue + deltaAtt;
			newValuesJSON.AddField("attack", newAtt.ToString());
			int newDef = defenceValue + deltaDef;
			newValuesJSON.AddField("defence", newDef.ToString());
			newValuesJSON.AddField("jail_attack", inJailAttackValue.ToString());
			newValuesJSON.AddField("jail_defence", inJailDefenceValue.ToString());
		}
		int newSlots = usedSlotsValue + deltaSlots;
		newValuesJSON.AddField("slots", newSlots.ToString());
		UpdateConfigurationInfoPanelValues(newValuesJSON);
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict){
		if (okClicked) {
			Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
			// config_details is the change list serialized as a JSON array string, each element
			// copied from configChangesArray.
			if (sender.identifier == "config_name") {
				serverRequestDict.Add("config_name", paramsDict["textfield_value"]);
				serverRequestDict.Add("config_id", this.configID);
				JSONObject configDetails = GetConfigChangesArrayAsJSONObject();
				serverRequestDict.Add("config_details", configDetails.ToString());
				DoSaveConfiguration(serverRequestDict);
			} else if (sender.identifier == "reset") {
				Dictionary<string, string> resetRequestDict = new Dictionary<string, string>();
				resetRequestDict.Add("config_id", this.configID);
				ServerManager.instance.DoRequest(gameObject, "MSetupConfig", "reset_configuration", resetRequestDict, string.Empty, true);
			}
		}
	}

	private void MSetupConfig_reset_configuration(JSONObject serverData){
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeWeaponsConfigurationList, null, true, null, null, false);
	}
}
