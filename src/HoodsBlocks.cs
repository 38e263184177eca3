/*
 * Shows another player's hoods or blocks in one table behind a two-tab top menu. UpdateServerInfo
 * stores the other player's id, which every later request sends as other_users_id. ButtonClicked
 * picks the server call for the chosen tab, and both calls report to
 * MWarsHoodsBlocks_user_hoods_blocks, which fills the table.
 */
using System;
using System.Collections.Generic;

public class HoodsBlocks : GeneralPanel {
	public UnityEngine.GameObject topMenu;
	public UnityEngine.GameObject noDataFoundLabelGO;
	public UnityEngine.GameObject tableGO;

	/// <summary>
	/// Id of the tab last requested; "1" means hoods and any other value means blocks.
	/// </summary>
	private string activeMenuID = "-1";
	private string otherPlayerID = string.Empty;
	/// <summary>
	/// Ensures the two menu buttons are built only on the first call.
	/// </summary>
	private bool hasTopMenuBeenCreated = false;

	public override string GetPanelTitle(){
		return "Hoods/Blocks";
	}

	public override PanelType GetPanelType(){
		return PanelType.PanelTypeOtherPlayerHoodsBlocks;
	}

	public override void UpdateServerInfo(string data){
		otherPlayerID = data;
		if (!hasTopMenuBeenCreated) {
			JSONObject outerJSON = new JSONObject(JSONObject.Type.ARRAY);
			JSONObject hoodsJSON = new JSONObject();
			hoodsJSON.AddField("id", "1");
			hoodsJSON.AddField("title", "Hoods");
			outerJSON.Add(hoodsJSON);
			JSONObject blocksJSON = new JSONObject();
			blocksJSON.AddField("id", "2");
			blocksJSON.AddField("title", "Blocks");
			outerJSON.Add(blocksJSON);
			topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(outerJSON, gameObject);
			topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
			hasTopMenuBeenCreated = true;
		} else {
			// Later visits always reopen the Hoods tab, selected in the menu.
			topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
			ButtonClicked("1");
		}
	}

	public void ButtonClicked(string typeID){
		activeMenuID = typeID;
		Dictionary<string, string> serverRequest = new Dictionary<string, string>();
		serverRequest.Add("other_users_id", otherPlayerID);
		// Only "1" selects the hoods call; every other id, including "2", falls through to the
		// blocks call. Both calls name the same handler as their last argument.
		if (activeMenuID == "1") {
			ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "user_hoods_other", serverRequest, "MWarsHoodsBlocks_user_hoods_blocks", true);
		} else {
			ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "user_blocks_other", serverRequest, "MWarsHoodsBlocks_user_hoods_blocks", true);
		}
	}

	public void MWarsHoodsBlocks_user_hoods_blocks(JSONObject serverData){
		// A null or empty list shows the no-data label; the table is updated in both cases.
		if (serverData.list == null || serverData.list.Count == 0) {
			noDataFoundLabelGO.SetActive(true);
		} else {
			noDataFoundLabelGO.SetActive(false);
		}
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
	}
}
