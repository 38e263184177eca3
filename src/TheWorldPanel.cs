using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The World: lists of players, crews and cartels, one subpanel each with keys "0", "1" and "2"
/// in panelsContainer, chosen from the top menu; "3" is the players filter.
/// </summary>
public class TheWorldPanel : GeneralPanel {

	public GameObject topMenu;

	public GameObject playersPanel;
	public GameObject crewsPanel;
	public GameObject cartelsPanel;
	public GameObject playersFilterPanel;

	Dictionary<string, GameObject> panelsContainer;

	GameObject activePanel;

	string activePanelID = "-1";

	void Awake()
	{
		panelsContainer = new Dictionary<string, GameObject>();
		panelsContainer.Add("0", playersPanel);
		panelsContainer.Add("1", crewsPanel);
		panelsContainer.Add("2", cartelsPanel);
		panelsContainer.Add("3", playersFilterPanel);
	}

	public override string GetPanelTitle()
	{
		return "The World";
	}

	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeTheWorld;
	}

	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		// The menu is built once; later openings show the last list again, reloaded.
		if(activePanelID.Equals("-1"))
		{
			ConstructTopMenu();
		}
		else
		{
			ShowPanelByID(activePanelID, true);
		}
	}

	void ConstructTopMenu()
	{
		JSONObject menu = new JSONObject(JSONObject.Type.ARRAY);
		string[] titles = { "Players", "Crews", "Cartels" };
		for(int i = 0; i < titles.Length; i++)
		{
			JSONObject button = new JSONObject(JSONObject.Type.OBJECT);
			button.AddField("id", i.ToString());
			button.AddField("title", titles[i]);
			menu.Add(button);
		}
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(menu, gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
	}

	public void ButtonClicked(string typeID)
	{
		ShowPanelByID(typeID, true);
	}

	public void ShowPanelByID(string typeID, bool withUpdate)
	{
		foreach(GameObject panel in panelsContainer.Values)
		{
			panel.SetActive(false);
		}
		activePanel = panelsContainer[typeID];
		activePanel.SetActive(true);
		// The filter is not a list: the menu stays on the players list behind it.
		if(!typeID.Equals("3"))
		{
			activePanelID = typeID;
		}
		if(withUpdate)
		{
			activePanel.SendMessage("UpdateServerInfo", false);
		}
	}

	public void ShowPanelByIDWithoutUpdate(string typeID)
	{
		ShowPanelByID(typeID, false);
	}

	/// <summary>
	/// Sent by the filter: the players list is searched again from page 1 with its values.
	/// </summary>
	public void PlayerFilterSearchButtonPushed()
	{
		TheWorldPanelPlayersFilter filter = playersFilterPanel.GetComponent<TheWorldPanelPlayersFilter>();
		playersPanel.GetComponent<TheWorldSubpanelBase>().searchParamsDict = filter.ServerValuesContainerAsDict();
		ShowPanelByID("0", true);
	}
}
