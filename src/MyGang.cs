// The map's view of the troops the player can hire: a table of rows that reload it after an action.
using UnityEngine;

public class MyGang : GeneralScript {

	public void UpdateServerInfo(bool isBackBtn) {
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodlums", "list_hoodlums");
	}

	public void MWarsHoodlums_list_hoodlums(JSONObject serverData) {
		GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
	}
}
