// The map's view of the player's blocks: a table of rows that reload it after an action.
using UnityEngine;

public class MyBlocksPanel : GeneralScript {

	public void UpdateServerInfo(bool isBackBtn) {
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "user_blocks");
	}

	public void MWarsHoodsBlocks_user_blocks(JSONObject serverData) {
		GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
	}
}
