using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hosts the cash, reputation and jail action panels, with keys "0", "1" and "2" in
/// panelsContainer.
/// </summary>
public class TheActionsPanel : GeneralPanel, IPopup {

	public GameObject topMenu;

	public GameObject theActionEarnCashPanel;
	public GameObject theActionEarnReputationPanel;

	public GameObject jailActionsEarnCashPanel;

	Dictionary<string, GameObject> panelsContainer;

	GameObject activePanel;

	string activePanelID = "-1";
	string activeMenuSelection = "-1";

	void Awake()
	{
		panelsContainer = new Dictionary<string, GameObject>();
		AddPanelsToContainer();
	}
	
	public override string GetPanelTitle()
	{
		if(UserManager.instance.GetInJail())
		{
			return "Jail Actions";
		}

		return "Actions";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeActions;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		// While in jail only the jail panel is shown, and the top menu is never built.
		if(UserManager.instance.GetInJail())
		{
			activePanelID = "2";	// jail panel
			ShowPanelByID(activePanelID, true);
		}
		else
		{
			// construct the top menu
			topMenu.SetActive(true);

			// if first time
			if(activeMenuSelection.Equals("-1")) 
			{
				ConstructTopMenu();
			}
			// second time and after - back button
			else
			{
				activePanelID = activeMenuSelection;
				ShowPanelByID(activePanelID, true);	// updates the panel every time also - no need to call UpdateServerInfo again
			}
		}
	}

	void AddPanelsToContainer()
	{
		panelsContainer.Add("0", theActionEarnCashPanel);	// Earn Cash
		panelsContainer.Add("1", theActionEarnReputationPanel);	// Build Reputation
		panelsContainer.Add("2", jailActionsEarnCashPanel);	// Jail panel
	}

	void HideAllPanels()
	{
		foreach(GameObject panel in panelsContainer.Values)
		{
			panel.SetActive(false);
		}
	}

	public void ShowPanelByID(string typeID, bool withUpdate)
	{
		HideAllPanels();

		topMenu.SetActive(true);
		// The jail panel has no top menu.
		if(typeID.Equals("2"))	// hide for these ids
		{
			topMenu.SetActive(false);
		}

		// An unknown ID leaves activePanel unchanged, so an update would refresh the previously
		// shown panel.
		if(panelsContainer.ContainsKey(typeID))
		{
			activePanel = panelsContainer[typeID];
			activePanel.SetActive(true);
		}

		if(withUpdate)
		{
			UpdateTheActivePanel();
		}
	}

	public void ShowPanelByIDWithoutUpdate(string typeID)
	{
		ShowPanelByID(typeID, false);
	}

	void UpdateTheActivePanel()
	{
		// Works on any panel by name, but activePanel must already be set.
		activePanel.SendMessage("MakeServerRequest");
	}

	void ConstructTopMenu()
	{
		JSONObject objectsMenuButtonFirst = new JSONObject(JSONObject.Type.OBJECT);
		objectsMenuButtonFirst.AddField("id", "0");
		objectsMenuButtonFirst.AddField("title", "Earn Cash");
		
		JSONObject objectsMenuButtonSecond = new JSONObject(JSONObject.Type.OBJECT);
		objectsMenuButtonSecond.AddField("id", "1");
		objectsMenuButtonSecond.AddField("title", "Build Reputation");
		
		JSONObject objectsTopMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
		objectsTopMenuButtonsList.Add(objectsMenuButtonFirst);
		objectsTopMenuButtonsList.Add(objectsMenuButtonSecond);
		
		topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(objectsTopMenuButtonsList, gameObject);
		topMenu.GetComponent<GeneralTopMenu>().PressButton(0);
		topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);

		// activePanelID is still different from "0" on the first call, so this both shows and
		// loads the cash panel.
		ButtonClicked("0");
	}
	
	public void ButtonClicked(string typeID)
	{
		// Pressing the menu entry that is already active does nothing, so it does not trigger a
		// reload.
		if(!activePanelID.Equals(typeID))		
		{
			activeMenuSelection = typeID;	// save the menu selection for the back button

			activePanelID = activeMenuSelection;	// for the first time these will be the same
			ShowPanelByID(activePanelID, true);	// updates the panel every time also - no need to call UpdateServerInfo again
		}
	}

	//
	// Popup interface
	//
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{	
	}
}
