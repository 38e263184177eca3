/*
 * Lists the player's news in one table, filtered by a five-tab top menu (All, Generic, Fights,
 * Trades, Properties), and can delete every news item of the chosen tab. activeMenuID is the state
 * all methods share. It holds "-1" until the menu is built, then the numeric id of the selected
 * tab, which the get_news request sends as news_type. Deleting goes through a confirm popup whose
 * answer arrives in ConfirmButtonClicked, and the delete response then fetches the current tab
 * again.
 */
using System;
using System.Collections.Generic;

public class NewsPanel : GeneralPanel, IPopup {

	[UnityEngine.Header("NewsPanel")]
	public UnityEngine.GameObject topMenu;
	public UnityEngine.GameObject noNewsAvailableLabel;
	public UnityEngine.GameObject newsTable;
	public UnityEngine.GameObject deleteAllListedNewsGroup;
	public UISlider tableVerticalSlider;

	private JSONObject topMenuButtonsList;
	/// <summary>
	/// Holds "-1" until ConstructTopMenu runs, so UpdateServerInfo can tell a first visit from a
	/// return.
	/// </summary>
	private string activeMenuID = "-1";

	public override string GetPanelTitle(){
		return "News";
	}
	
	public override PanelType GetPanelType(){
		return PanelType.PanelTypeNews;
	}

	public override void UpdateServerInfo(bool isBackBtn = false){
		if (!activeMenuID.Equals("-1")) {
			MakeServerRequestForActiveMenuID();
		} else {
			ConstructTopMenu();
		}
	}

	private void MakeServerRequestForActiveMenuID(){
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		serverRequestDict.Add("news_type", activeMenuID);
		ServerManager.instance.DoRequest(gameObject, "MUtils", "get_news", serverRequestDict, string.Empty, true);
	}

	public void MUtils_get_news(JSONObject serverData){
		List<JSONObject> tableDataArray;
		// A JSON null becomes an empty list so the count check below works. More than zero items
		// shows the table and the delete button group and sets the slider back to 0; otherwise
		// only the no-news label shows.
		if (serverData.IsNull) {
			tableDataArray = new List<JSONObject>();
		} else {
			tableDataArray = serverData.list;
		}
		if (tableDataArray.Count > 0) {
			noNewsAvailableLabel.SetActive(false);
			newsTable.SetActive(true);
			deleteAllListedNewsGroup.SetActive(true);
			gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverData.list, gameObject);
			tableVerticalSlider.value = 0;
		} else {
			noNewsAvailableLabel.SetActive(true);
			newsTable.SetActive(false);
			deleteAllListedNewsGroup.SetActive(false);
		}
	}

	private void DoDeleteAllListedNews(Dictionary<string, string> serverRequest){
		ServerManager.instance.DoRequest(gameObject, "MUtils", "delete_news_type", serverRequest, string.Empty, true);
	}

	/// <summary>
	/// Whatever the result, the active tab is requested again so the table is rebuilt from the
	/// server's current list.
	/// </summary>
	public void MUtils_delete_news_type(JSONObject serverData){
		MakeServerRequestForActiveMenuID();
	}

	private void ConstructTopMenu(){
		JSONObject allJSON = new JSONObject(JSONObject.Type.OBJECT);
		allJSON.AddField("id", "0");
		allJSON.AddField("title", "All");
		JSONObject genericJSON = new JSONObject(JSONObject.Type.OBJECT);
		genericJSON.AddField("id", "1");
		genericJSON.AddField("title", "Generic");
		JSONObject fightsJSON = new JSONObject(JSONObject.Type.OBJECT);
		fightsJSON.AddField("id", "2");
		fightsJSON.AddField("title", "Fights");
		JSONObject tradesJSON = new JSONObject(JSONObject.Type.OBJECT);
		tradesJSON.AddField("id", "3");
		tradesJSON.AddField("title", "Trades");
		JSONObject propertiesJSON = new JSONObject(JSONObject.Type.OBJECT);
		propertiesJSON.AddField("id", "4");
		propertiesJSON.AddField("title", "Properties");
		topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
		topMenuButtonsList.Add(allJSON);
		topMenuButtonsList.Add(genericJSON);
		topMenuButtonsList.Add(fightsJSON);
		topMenuButtonsList.Add(tradesJSON);
		topMenuButtonsList.Add(propertiesJSON);
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuButtonsList, gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
		// ButtonClicked("0") fetches here because activeMenuID is still "-1" and so differs from
		// "0".
		topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
		ButtonClicked("0");
	}


	public void ButtonClicked(string typeID){
		// Clicking the tab that is already active sends no request.
		if (!activeMenuID.Equals(typeID)) {
			activeMenuID = typeID;
			MakeServerRequestForActiveMenuID();
		}
	}

	public void DeleteAllListedNewsButtonPushed(){
		ConfirmPopup popup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, string.Empty, "delete_all", "OK", "Cancel", "Result");
		popup.popupInterface = this;
		popup.UpdateTitleLabel("Delete listed news");
		popup.UpdateBodyTextLabel("Are you sure you want to delete all listed news?");
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict){
		Dictionary<string, string> serverRequest = new Dictionary<string, string>();
		// The tab's numeric id is turned into the name the delete call expects, for example "2"
		// becomes "fight". An id outside 0 to 4 adds no news_type field, and the request is sent
		// anyway.
		if (okClicked && (sender.identifier == "delete_all")) {
			switch (activeMenuID) {
			case "0":
				serverRequest.Add("news_type", "all");
				break;
			case "1":
				serverRequest.Add("news_type", "generic");
				break;
			case "2":
				serverRequest.Add("news_type", "fight");
				break;
			case "3":
				serverRequest.Add("news_type", "trade");
				break;
			case "4":
				serverRequest.Add("news_type", "props");
				break;
			}
			DoDeleteAllListedNews(serverRequest);
		}
	}
}
