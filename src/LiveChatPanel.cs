/*
 * Live chat panel with four tabs chosen by server function name: global chat, global users, crew
 * chat and crew users. A tab change clears the table and loads it. The two chat tabs then poll
 * every three seconds through Invoke, passing the sent_date of the newest message held, and later
 * replies are appended as new cells. forceScrollDown follows whether the player is at the bottom
 * of the list and decides whether new messages scroll into view. Disabling the panel cancels all
 * pending Invokes, which stops polling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LiveChatPanel : GeneralPanel {
	
    public GameObject TopMenu;
	
	public UISlider tableScrollBar;
	public UIScrollView tableScrollView;
	
	/// <summary>
	/// Index 0 to 3 of the active tab; it is kept between refreshes and handed to the top menu once
	/// its buttons are rebuilt.
	/// </summary>
	private int selectedTab = 0;
	
	private string selectedFunctionName;
	/// <summary>
	/// sent_date of the newest message received for the current tab; empty means the next reply is
	/// treated as a first load.
	/// </summary>
	private string lastMsg = string.Empty;
	
	private bool forceScrollDown = true;
	
	/// <summary>
	/// Only the first request after a tab change shows the loading view; ReloadTable clears this
	/// flag after sending.
	/// </summary>
	private bool showLoadingView = true;

    void Start() {

    }
    
    void OnDisable() {
		
		CancelInvoke();
    }
    
    #region general
    
    public override string GetPanelTitle() {
		      
		return "Live Chat";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeLiveChat;
	}	
    
    public override void UpdateServerInfo(bool isBackBtn = false) {
		
		ServerManager.instance.DoRequest(this.gameObject, "MChat", "live_chat_submenus");
	}
	
	#endregion
    
	
	public void MChat_live_chat_submenus(JSONObject serverData) {
		
		TopMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(serverData, this.gameObject);
		
		TopMenu.GetComponent<GeneralTopMenu>().PressButton(selectedTab);
	}
	
	public void ButtonClicked(string typeID) {
        
		selectedFunctionName = typeID;
		
		// An unknown name keeps the previous tab index, though its function name is still used for
		// requests.
		if(selectedFunctionName == "get_global_chat") {
			
			selectedTab = 0;
			
		} else if(selectedFunctionName == "get_users_in_global_chat") {
			
			selectedTab = 1;
			
		} else if(selectedFunctionName == "get_crew_chat") {
			
			selectedTab = 2;	
			
		} else if(selectedFunctionName == "get_users_in_crew_chat") {
			
			selectedTab = 3;

		}
		
		lastMsg = string.Empty;

		gameObject.GetComponentInChildren<GeneralTableView>().ClearTableView();
		
		showLoadingView = true;
		ReloadTable();
		
		// User-list tabs load once; cancelling stops a poll left pending by a chat tab.
		if(selectedTab == 0 || selectedTab == 2) {
			
			forceScrollDown = true;
			
		} else {
			
			CancelInvoke();
			
			forceScrollDown = false;
		}
	}
	
	private void RestartTimer() {
		
		// Cancelling first leaves a single pending reload, so replies that arrive close together
		// do not stack polls.
		CancelInvoke("ReloadTable");
		
		Invoke("ReloadTable", 3.0f);
	}

	private void ReloadTable() {

		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		
		paramsDict.Add("last_msg", lastMsg);
		
		// Every list request, whatever the tab, is answered in MChat_get_chat.
		ServerManager.instance.DoRequest(gameObject, "MChat", selectedFunctionName, paramsDict, "MChat_get_chat", showLoadingView);
		
		showLoadingView = false;
	}
	
	/**
	 * ServerResponse
	 */
	public void MChat_get_chat (JSONObject serverData) {

		if(serverData.IsNull == false) {

				if(IsNullOrEmpty(lastMsg)) {
						
						// First load
						gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable(serverData.list);
						
						Invoke("CheckScroll", 0.2f);
				} else {

						// In case we need to scroll down after loading the new cell; a player who scrolled
						// up to read is left where he is
						if(forceScrollDown && tableScrollView.shouldMoveVertically) {
								
								Invoke("ScrollDown", 0.2f);
						} else if(forceScrollDown) {
									
								Invoke("ScrollUp", 0.2f);
						}
						
						// The next loads
						gameObject.GetComponentInChildren<GeneralTableView>().TableView_AddCells(serverData.list);
				}
				
				if(serverData.list.Count > 0) {

						// Stores the newest message's date for the next poll; an empty room keeps the last one.
						lastMsg = GetStringForKey(serverData.list[serverData.list.Count - 1], "sent_date");
				}
		}
		
		// Polling goes on even when the reply was null, so another request follows three seconds
		// later.
		if(selectedTab == 0 || selectedTab == 2) {
				
				RestartTimer();
		}
	}
	
	private void CheckScroll() {

			// When the content is taller than the view it slides to the bottom; otherwise it snaps
			// to the top.
			if(tableScrollView.shouldMoveVertically) {
					
					Invoke("ScrollDown", 0.2f);
			} else {
					
					Invoke("ScrollUp", 0.2f);
			}
	}
	
	private void ScrollDown() {

			StartCoroutine(ScrollDownLerp(tableScrollBar.value, 1.0f, 0.2f));
	}
	
	private void ScrollUp() {

			tableScrollBar.Set(0, true);
	}
	
	/// <summary>
	/// Moves the scroll bar from start to finish over time seconds, one step per frame; at half the
	/// time it sits halfway.
	/// </summary>
	private IEnumerator ScrollDownLerp(float start, float finish, float time) {
			
     float elapsedTime = 0;
          
     while(elapsedTime < time) {
					
					tableScrollBar.Set(Mathf.Lerp(start, finish, elapsedTime / time), true);
					
					elapsedTime += Time.deltaTime;
					yield return new WaitForEndOfFrame();
     }
	}
	
	public void TableScrolled() {

			// At 0.9 or above the player counts as being at the bottom and new messages scroll
			// into view; a value of 0.5 turns that off.
			if(tableScrollBar.value < 0.9f) {

					forceScrollDown = false;
			} else {

					forceScrollDown = true;
			}
	}
	
	public void SendMsgPressed(string msgText) {
		
		// Stops the pending poll while the post is sent; the post reply reloads at once and, on a
		// chat tab, that reload restarts the timer.
		CancelInvoke("ReloadTable");
		
		Dictionary<string, string> paramsDict = new Dictionary<string, string>();
		
		paramsDict.Add("chat_txt", msgText);

		// Tab 0 posts to global chat; every other tab posts to crew chat.
		if(selectedTab == 0) {
			
			ServerManager.instance.DoRequest(gameObject, "MChat", "post_message_global", paramsDict);
			
		} else {
			
			ServerManager.instance.DoRequest(gameObject, "MChat", "post_message_crew", paramsDict);
		}
	}
	
	public void MChat_post_message_global(JSONObject serverData) {
		
		ReloadTable();
	}
	
	public void MChat_post_message_crew(JSONObject serverData) {
		
		ReloadTable();
	}

}
