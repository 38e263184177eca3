// The map's view of the player's hoods: a table of rows that reload it after an action.
using UnityEngine;

public class MyHoodsPanel : GeneralScript {

	public void UpdateServerInfo(bool isBackBtn) {
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "user_hoods");
	}

	public void MWarsHoodsBlocks_user_hoods(JSONObject serverData) {
		GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
	}
}
