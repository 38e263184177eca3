// The cartel wars map: the hoods as tiles with the player's war stats; a hood shows its blocks.
// Its tabs show my hoods, my blocks and my gang in place of the map.
using UnityEngine;
using System.Collections.Generic;

public class MapPanel : GeneralPanel {

	public GameObject hoodsGroup;
	public GameObject blocksGroup;
	public GameObject hoodTilePrefab;
	public GameObject blockTilePrefab;
	public UILabel blocksTitleLbl;
	public MyHoodsPanel myHoodsPanel;
	public MyBlocksPanel myBlocksPanel;
	public MyGang myGang;

	public override string GetPanelTitle() {
		return "Cartel Wars Map";
	}

	public override PanelType GetPanelType() {
		return PanelType.PanelTypeCartelWarsMap;
	}

	public override void UpdateServerInfo(bool isBackBtn = false) {
		ShowMap();
	}

	public void ShowMap() {
		ShowView(hoodsGroup);
		UpdateHoods();
	}

	public void UpdateHoods() {
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "list_hoods");
	}

	public void MWarsHoodsBlocks_list_hoods(JSONObject serverData) {
		FillTiles(hoodsGroup, hoodTilePrefab, serverData.GetField("hoods"), (tile, hood) => tile.GetComponent<HoodTile>().UpdateHood(hood));
		UpdateUserStats(serverData.GetField("user_wars_stats"));
	}

	public void HoodSelected(string hoodID, string hoodName) {
		blocksTitleLbl.text = hoodName;
		ShowView(blocksGroup);
		UpdateBlocks(hoodID);
	}

	public void UpdateBlocks(string hoodID) {
		Dictionary<string, string> blocksParams = new Dictionary<string, string>();
		blocksParams.Add("hoods_id", hoodID);
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "list_blocks", blocksParams);
	}

	public void MWarsHoodsBlocks_list_blocks(JSONObject serverData) {
		FillTiles(blocksGroup, blockTilePrefab, serverData.GetField("blocks"), (tile, block) => tile.GetComponent<BlockTile>().UpdateBlock(block));
		UpdateUserStats(serverData.GetField("user_wars_stats"));
	}

	// The stats show in the panel's GeneralLabels named by their reply keys.
	public void UpdateUserStats(JSONObject userWarsStats) {
		if (userWarsStats != null) {
			UpdatePanel(userWarsStats);
		}
	}

	public void ShowMyHoods() {
		ShowView(myHoodsPanel.gameObject);
		myHoodsPanel.UpdateServerInfo(false);
	}

	public void ShowMyBlocks() {
		ShowView(myBlocksPanel.gameObject);
		myBlocksPanel.UpdateServerInfo(false);
	}

	public void ShowMyGang() {
		ShowView(myGang.gameObject);
		myGang.UpdateServerInfo(false);
	}

	private void ShowView(GameObject view) {
		foreach (GameObject go in new GameObject[] { hoodsGroup, blocksGroup, myHoodsPanel.gameObject, myBlocksPanel.gameObject, myGang.gameObject }) {
			go.SetActive(go == view);
		}
	}

	// One new tile per entry of the reply's list, in place of the old ones.
	private void FillTiles(GameObject group, GameObject prefab, JSONObject list, System.Action<GameObject, JSONObject> update) {
		foreach (Transform child in group.transform) {
			Destroy(child.gameObject);
		}
		if (list == null) {
			return;
		}
		foreach (JSONObject entry in list.list) {
			GameObject tile = (GameObject)Instantiate(prefab);
			tile.transform.SetParent(group.transform, false);
			tile.SetActive(true);
			update(tile, entry);
		}
	}
}
