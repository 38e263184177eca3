/*
 * Shows four lists, friends, foes, received requests and sent requests, picked through a top menu
 * whose button ids are MUsers action names; each list's callback sets selectedTab. Numeric ids
 * come from the page menu built here and switch the page of the current tab. Friends and foes
 * replies carry "total_pages", while the two request lists are unpaged. AddID and RemoveID track
 * checked ids; the delete and accept buttons open a confirm popup whose identifier is a method
 * name, called through SendMessage on OK, and the request's reply reloads the current page.
 */
using UnityEngine;
using System.Collections.Generic;

public class People_FriendsFoes_Panel : GeneralPanel, IPopup 
{
	public GameObject TopMenu;
	public GameObject InJailMenu;
	public Transform friendsAndFoesTable;
	public UIToggle inJailCheckBox;
	public UIToggle outOfJailCheckBox;
	public UISlider mainTableScrollBar;
	public UILabel noDataLabel;
	public UIButton acceptButton;
	public UIButton deleteButton;
	public GameObject pagesScrolableMenu;
	
	/// <summary>
	/// Stays 0 for the request tabs, which keeps the page menu hidden.
	/// </summary>
	private int totalPagesNo = 0;

	/// <summary>
	/// Set by tab and filter changes; UpdateScreen then rebuilds the page buttons once and clears
	/// it.
	/// </summary>
	private bool pagesMenuReset=false;
	/// <summary>
	/// Created in Start and cleared on every reload, so selections never survive a page or tab
	/// change.
	/// </summary>
	private List<string> selectedIDs;
	/// <summary>
	/// Index 0 to 3, set by the list callbacks; it starts at 0, so the first open presses the first
	/// tab.
	/// </summary>
	private int selectedTab;
	/// <summary>
	/// MUsers action of the current tab, reused by ReloadTable for paging and filters.
	/// </summary>
	private string selectedFunctionName;
	
	private bool isLoading = false;
	private int rowsCount = 0;
	private bool topMenuLoaded = false;
	private int currentPage = 1;
	
	void Start () {
		selectedIDs = new List<string>();
		
	}
	
	public override string GetPanelTitle()
	{
		return "Friends and Foes";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypePeopleFriendsFoes;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		// Only the first open does anything; later opens keep the current tab, page and filters.
		if(!topMenuLoaded)	
		{
			mainTableScrollBar.value = 0;
			pagesMenuReset = true;
			InJailMenu.SetActive(false);
			ServerManager.instance.DoRequest(this.gameObject, "MUsers", "friends_top_users_submenus", null);
		}
	}
	
	public void MUsers_friends_top_users_submenus(JSONObject serverData)
	{
		topMenuLoaded = true;
		TopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, this.gameObject);
		TopMenu.GetComponent<GeneralTopMenu>().PressButton(selectedTab);
		isLoading = false;
	}
	
	public void ButtonClicked(string typeID)
	{
		int pageNumber = 0;
		// A number such as "3" switches to page 3 of the same tab; any other id selects a new tab
		// at page 1.
		if(int.TryParse(typeID, out pageNumber))
		{
			currentPage = pageNumber;
		}
		else
		{
			currentPage = 1;
			selectedFunctionName = typeID;
			pagesMenuReset = true;
			InJailMenu.SetActive(false);
			// The foes callback moves this anchor to -86 when it shows the jail filters.
			friendsAndFoesTable.gameObject.GetComponent<UIPanel>().topAnchor.absolute = -44;
		}
		ReloadTable();
	}
	
	/// <summary>
	/// Checking one box clears the other; unchecking leaves both off, so the request carries no
	/// filter.
	/// </summary>
	public void InjailCheckBoxChanged(bool check)
	{
		if(check)
		{
			outOfJailCheckBox.isChecked = false;
		}
		// A new filter starts at page 1 with the page buttons rebuilt for its count.
		currentPage = 1;
		pagesMenuReset = true;
		ReloadTable ();
	}
	
	public void OutOfJailCheckBoxChanged(bool check)
	{
		if(check)
		{
			inJailCheckBox.isChecked = false;
		}
		currentPage = 1;
		pagesMenuReset = true;
		ReloadTable ();
	}
	
	private void ReloadTable()
	{
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		paramsDict.Add("pages", currentPage.ToString());
		if(inJailCheckBox.isChecked)
		{
			paramsDict.Add("in_jail", "1");
		}
		if(outOfJailCheckBox.isChecked)
		{
			paramsDict.Add("out_of_jail", "1");
		}
		ServerManager.instance.DoRequest(this.gameObject, "MUsers", selectedFunctionName, paramsDict);	
		rowsCount = 0;
		// Rows are replaced by the reply, so earlier selections would refer to rows no longer
		// shown.
		selectedIDs.Clear();		
	}
	
	public void DeleteButtonPressed()
	{
		// An empty selection opens no popup.
		if(selectedIDs.Count>0)
		{
			// Tabs 2 and 3 share the identifier DeleteSelectedRequests, so both send
			// ignore_friend_request_all.
			switch(selectedTab)
			{
			case 0:
			{
				ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,Translate("Are you sure you want to delete all selected friends?"),"DeleteSelectedFriends","OK","Cancel","Result");
				confirmPopup.popupInterface=this;
				break;
			}
			case 1:
			{
				ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,Translate("Are you sure you want to delete all selected foes?"),"DeleteSelectedFoes","OK","Cancel","Result");
				confirmPopup.popupInterface=this;
				break;
			}
			case 2:
			{
				ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,Translate("Are you sure you want to delete all selected requests?"),"DeleteSelectedRequests","OK","Cancel","Result");
				confirmPopup.popupInterface=this;
				break;
			}
			case 3:
			{
				ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,Translate("Are you sure you want to delete all selected requests?"),"DeleteSelectedRequests","OK","Cancel","Result");
				confirmPopup.popupInterface=this;
				break;
			}
			}
		}
	}
	
	public void AcceptButtonPressed()
	{
		if(selectedIDs.Count>0)
		{
			// The accept button is only shown on the received-requests tab.
			ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,Translate("Are you sure you want to accept all selected friend requests?"),"AcceptSelectedFriends","OK","Cancel","Result");
			confirmPopup.popupInterface=this;
		}
	}


	private void UpdateScreen()
	{
		// With no rows, the delete button and page menu are hidden; with rows, the page menu shows
		// only when the reply gave a page count.
		if(rowsCount == 0)
		{
			noDataLabel.gameObject.SetActive(true);
			deleteButton.gameObject.SetActive(false);
			pagesScrolableMenu.SetActive(false);
		}
		else
		{
			noDataLabel.gameObject.SetActive(false);
			deleteButton.gameObject.SetActive(true);
			if(totalPagesNo == 0)
			{
				pagesScrolableMenu.SetActive(false);
			}
			else
			{
				pagesScrolableMenu.SetActive(true);
				// The page buttons are rebuilt only after a tab or filter change or first open, not
				// on each page switch.
				if(pagesMenuReset)
				{
					ConstructThePagesMenu(totalPagesNo);
					pagesMenuReset = false;
				}
			}			
		}
	}
	
	public void MUsers_list_friends_unity(JSONObject serverData)
	{
		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(GetListForKey(serverData, "list"));
		selectedTab = 0;
		acceptButton.gameObject.SetActive(false);
		isLoading = false;
		if(!serverData.HasField("list"))
		{
			rowsCount = 0;
		}
		else
		{
			rowsCount = serverData.GetField("list").list.Count;
		}
		// Kept for UpdateScreen, which uses it to show the page menu and size its buttons.
		totalPagesNo = GetIntegerForKey(serverData, "total_pages");
		UpdateScreen();
	}
	
	public void MUsers_list_foes_unity(JSONObject serverData)
	{
		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(GetListForKey(serverData, "list"));
		selectedTab = 1;
		acceptButton.gameObject.SetActive(false);
		// Foes is the only tab that shows the jail filters; the table is moved down to make room
		// for them.
		InJailMenu.SetActive(true);
		friendsAndFoesTable.gameObject.GetComponent<UIPanel>().topAnchor.absolute = -86;
		isLoading = false;
		if(!serverData.HasField("list"))
		{
			rowsCount = 0;
		}
		else
		{
			rowsCount = serverData.GetField("list").list.Count;
		}	
		totalPagesNo = GetIntegerForKey(serverData, "total_pages");
		UpdateScreen();
	}
	
	public void MUsers_list_pending_friend_requests_unity(JSONObject serverData)
	{
		// These replies are a bare array, not an object with a "list" field, and they have no page
		// count.
		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
		selectedTab = 2;
		acceptButton.gameObject.SetActive(true);
		if(serverData.list == null)
		{
			rowsCount = 0;
		}
		else
		{
			rowsCount = serverData.list.Count;
		}
		
		if(rowsCount>0)
		{
			acceptButton.gameObject.SetActive(true);
		}
		else
		{
			acceptButton.gameObject.SetActive(false);
		}

		// Zero pages hides the page menu for this tab.
		totalPagesNo = 0;
		UpdateScreen();
	}
	
	public void MUsers_list_pending_friend_sends_unity(JSONObject serverData)
	{
		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
		selectedTab = 3;
		acceptButton.gameObject.SetActive(false);
		if(serverData.list == null)
		{
			rowsCount = 0;
		}
		else
		{
			rowsCount = serverData.list.Count;
		}
		totalPagesNo = 0;
		UpdateScreen();
	}
	
	void AcceptSelectedFriends()
	{
		if(selectedIDs.Count>0)
		{
			Dictionary<string, string> paramsDict = new Dictionary<string, string>();
			// Ids are joined by commas, for example "12,40,7"; each action uses its own key name.
			paramsDict.Add("ids", string.Join(",",selectedIDs.ToArray()));
			// The last argument names MUsers_accept_delete_done as the reply handler shared by all
			// four bulk actions.
			ServerManager.instance.DoRequest(this.gameObject, "MUsers", "confirm_friend_all", paramsDict, "MUsers_accept_delete_done");	
		}
	}
	
	void DeleteSelectedFriends()
	{
		if(selectedIDs.Count>0)
		{
			Dictionary<string, string> paramsDict = new Dictionary<string, string>();
			paramsDict.Add("friend_ids", string.Join(",",selectedIDs.ToArray()));
			ServerManager.instance.DoRequest(this.gameObject, "MUsers", "remove_friend_all", paramsDict, "MUsers_accept_delete_done");	
		}
	}
	
	void DeleteSelectedFoes()
	{
		if(selectedIDs.Count>0)
		{
			Dictionary<string, string> paramsDict = new Dictionary<string, string>();
			paramsDict.Add("foe_ids", string.Join(",",selectedIDs.ToArray()));
			ServerManager.instance.DoRequest(this.gameObject, "MUsers", "remove_foe_all", paramsDict, "MUsers_accept_delete_done");
		}
	}
	
	void DeleteSelectedRequests()
	{
		if(selectedIDs.Count>0)
		{
			Dictionary<string, string> paramsDict = new Dictionary<string, string>();
			paramsDict.Add("ids", string.Join(",",selectedIDs.ToArray()));
			ServerManager.instance.DoRequest(this.gameObject, "MUsers", "ignore_friend_request_all", paramsDict, "MUsers_accept_delete_done");
		}
	}
	
	public void MUsers_accept_delete_done(JSONObject serverData)
	{
		// Reloads the same tab and page; pagesMenuReset is not set, so the page buttons are not
		// rebuilt.
		ReloadTable();
	}
	
	public void AddID(string idTmp)
	{
		// Duplicates are kept, and RemoveID removes only one occurrence.
		selectedIDs.Add(idTmp);
		GeneralScript.Log(string.Join(",",selectedIDs.ToArray()));
	}
	
	public void RemoveID(string idTmp)
	{
		selectedIDs.Remove(idTmp);
		GeneralScript.Log(string.Join(",",selectedIDs.ToArray()));
	}

	private void ConstructThePagesMenu(int pagesNo)
	{
		JSONObject menuJson = new JSONObject(JSONObject.Type.ARRAY);
		// Page numbers are used as both id and title, so a press comes back to ButtonClicked as a
		// numeric id.
		for(int i=1;i<=pagesNo;i++)
		{
			JSONObject menuButtonJson = new JSONObject(JSONObject.Type.OBJECT);
			menuButtonJson.AddField("id", i.ToString());
			menuButtonJson.AddField("title", i.ToString());
			menuJson.Add(menuButtonJson);
		}
		pagesScrolableMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(menuJson, this.gameObject);	
		// Example: page 5 with 3 pages selects index 2, the last page; UpdateScreen only calls
		// this when totalPagesNo is above 0, so the index is never negative.
		if(currentPage<=totalPagesNo)
		{
			pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(currentPage-1);
		}
		else
		{
			pagesScrolableMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(totalPagesNo-1);
		}
	}
	
	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict) 
	{	
		if(okClicked)
		{
			// SendMessage calls the method on this GameObject named by the identifier, for example
			// DeleteSelectedFoes; Cancel does nothing.
			SendMessage(sender.identifier);
		}
	}
	
}
