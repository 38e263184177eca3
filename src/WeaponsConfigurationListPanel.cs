/*
 * Lists the player's weapons configurations in a table and sets one as the one in use.
 * UpdateServerInfo requests the list without parameters. An empty list shows the no-data label and
 * calls PanelsManager.ShowLastPanel.
 */
using System.Collections.Generic;

public class WeaponsConfigurationListPanel : GeneralPanel {

	public UnityEngine.GameObject noDataFoundLabelGO;
	public UnityEngine.GameObject tableGO;

	public override string GetPanelTitle(){
		return "Configuration's List";
	}
	
	public override PanelType GetPanelType(){
		return PanelType.PanelTypeWeaponsConfigurationList;
	}

	public override void UpdateServerInfo(bool isBackBtn = false){
		ServerManager.instance.DoRequest(gameObject, "MSetupConfig", "user_config", null, string.Empty, true);
	}

	private void MSetupConfig_user_config(JSONObject serverData){
		List<JSONObject> configList = serverData.GetField("list").list;
		if (configList.Count > 0) {
			tableGO.SetActive(true);
			noDataFoundLabelGO.SetActive(false);
			gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(configList, gameObject);
		} else {
			tableGO.SetActive(false);
			noDataFoundLabelGO.SetActive(true);
			PanelsManager.instance.ShowLastPanel();
		}
	}

	private void DoUseConfiguration(Dictionary<string, string> serverRequestDict){
		ServerManager.instance.DoRequest(gameObject, "MSetupConfig", "set_user_config", serverRequestDict, string.Empty, true);
	}

	private void MSetupConfig_set_user_config(JSONObject serverData){
		// After a configuration is set, the list is requested again so the table is redrawn from
		// the server.
		UpdateServerInfo(false);
	}

	/// <summary>
	/// The request dictionary comes from the caller as built and is sent unchanged.
	/// </summary>
	public void UseButtonPushed(Dictionary<string,string> serverRequestDict){
		DoUseConfiguration(serverRequestDict);
	}
}
