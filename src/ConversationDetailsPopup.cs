/*
 * Shows a chat with one other user and keeps it current by polling. UpdatePopup stores the
 * conversation data and the other user's ID, then LoadMessages fetches the chat through MPMSystem
 * list_chat_4users. That reply fills the table, records the date and time of the last message and
 * schedules ReloadTable five seconds later with Invoke. Each poll asks chat_4users_new_msgs for
 * messages after that date and time, appends them, moves the cursor forward and schedules the next
 * poll. Sending a message pauses polling, and the send_chat reply clears the field and polls at
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConversationDetailsPopup : GeneralPopup {
	[Header("ConversationDetailsPopup")]
    #region Variables
    public ConversationsPanel conversationsPanel;
    // Game object
    public GameObject conversationDetailsTable;
    public GameObject noDataFoundLabelGO;
    // Buttons
    public UIButton sendMessageButton;
	// Fields
	public UIInput messageTextField;
    public UISlider tableScrollBar;
    public UIScrollView tableScrollView;
    
    private string otherUserID;

	/// <summary>
	/// This is where the nickname comes from that is added to every received row.
	/// </summary>
	private JSONObject conversationReceivedData;

    private bool dataLoaded;

    private string lastMsgDate = string.Empty;
    private string lastMsgTime = string.Empty;

    /// <summary>
    /// Stays true while the user is at the bottom of the table; new messages auto-scroll only when
    /// it is true.
    /// </summary>
    private bool forceScrollDown = true;
    #endregion

    #region Init
    // Use this for initialization
    void Start () {
        DisableButton(sendMessageButton);
		messageTextField.clearInput = false;
    }

    void OnDisable()
    {
        // Stops the poll and any pending scroll calls once the popup is disabled.
        CancelInvoke();
    }

    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeConversationDetails;
    }
    #endregion

    #region GeneralPopup Functions
    public override void UpdatePopup(JSONObject convData)
    {
        conversationReceivedData = convData;
        // Reset data
        lastMsgDate = string.Empty;
        lastMsgTime = string.Empty;
        // Resets field
        messageTextField.value = string.Empty;
        // Gets other user ID
        string otherUserID = GetStringForKey(conversationReceivedData, "other_user_id");
        // With no other user ID the table is hidden and no request is made, and the otherUserID
        // field keeps its earlier value.
        if (!IsNullOrEmpty(otherUserID))
        {
            conversationDetailsTable.SetActive(true);
            noDataFoundLabelGO.SetActive(false);
            this.otherUserID = otherUserID;
            GetServerData();
        }
        else
        {
            conversationDetailsTable.SetActive(false);
            noDataFoundLabelGO.SetActive(true);
        }
        
    }
    #endregion
    #region ServerFunctions



    public void ReloadConversationsTable()
    {
        conversationsPanel.GetServerData();
    }

    private void RestartTimer() {
        CancelInvoke("ReloadTable");
        // CancelInvoke runs first so that only one poll is pending at a time.
        Invoke("ReloadTable", 5);
    }

    private void GetServerData() {
        LoadMessages(false);
    }

    public void LoadAllMessages() {
        LoadMessages(true);
    }

    private void LoadMessages(bool loadAll = false) {
        CancelInvoke("ReloadTable");
        Dictionary<string, string> serverObject = new Dictionary<string, string>();

        serverObject.Add("users_id1", UserManager.instance.GetUserID().ToString());
        serverObject.Add("users_id2", otherUserID);
        // load_all is "1" only when the call comes through LoadAllMessages.
        serverObject.Add("load_all",!loadAll ? "0" : "1");
        ServerManager.instance.DoRequest(this.gameObject, "MPMSystem", "list_chat_4users", serverObject);

    }
    public void MPMSystem_list_chat_4users(JSONObject serverData)
    {
        List<JSONObject> list = serverData.GetField("list").list;

        List<JSONObject> tableRows = new List<JSONObject>();

        foreach (JSONObject data in list) {
			data.AddField ("nickname", GetStringForKey(conversationReceivedData, "nickname"));
            tableRows.Add(data);
        }
        GameObject tableGO = this.gameObject.GetComponentInChildren<GeneralTableView>().gameObject;
        // Replaces the table contents, unlike the poll reply, which appends.
        tableGO.GetComponent<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableRows, this.gameObject);
        if (serverData != null && serverData.GetField("list").list.Count > 0)
        {
            // The last row's sent_date and sent_time become the cursor for the next poll; an empty
            // list leaves the previous cursor in place.
            lastMsgDate = GetStringForKey(serverData.GetField("list").list[serverData.GetField("list").list.Count - 1], "sent_date");
            lastMsgTime = GetStringForKey(serverData.GetField("list").list[serverData.GetField("list").list.Count - 1], "sent_time");
        }
        // Scrolling waits 0.4 s, then moves to the bottom if the content is taller than the view,
        // or to the top otherwise.
        Invoke("ScrollTable", 0.4f);
        RestartTimer();
        dataLoaded = true;
    }

    private void ScrollTable()
    {
        if (tableScrollView.shouldMoveVertically)
        {
            Invoke("ScrollDown", 0.1f);
        }
        else
        {
            Invoke("ScrollUp", 0.1f);
        }
    }

    private void ReloadTable()
    {
        Dictionary<string, string> serverObject = new Dictionary<string, string>();

        serverObject.Add("users_id1", UserManager.instance.GetUserID().ToString());
        serverObject.Add("users_id2", otherUserID);
        serverObject.Add("last_msg_date", lastMsgDate);
        serverObject.Add("last_msg_time", lastMsgTime);
        ServerManager.instance.DoRequest(this.gameObject, "MPMSystem", "chat_4users_new_msgs", serverObject, string.Empty, false);
    }
    public void MPMSystem_chat_4users_new_msgs(JSONObject serverData)
    {
        // A null reply skips RestartTimer, so no further poll is scheduled until another load or
        // send.
        if (!serverData.IsNull)
        {
            List<JSONObject> list = serverData.GetField("list").list;

            List<JSONObject> tableRows = new List<JSONObject>();

            foreach (JSONObject data in list)
            {
                data.AddField("nickname", GetStringForKey(conversationReceivedData, "nickname"));
                tableRows.Add(data);
            }

            if (forceScrollDown && tableScrollView.shouldMoveVertically)
            {
                Invoke("ScrollDown", 0.2f);
            }

            GameObject tableGO = this.gameObject.GetComponentInChildren<GeneralTableView>().gameObject;
            tableGO.GetComponent<GeneralTableView>().TableView_AddCells(tableRows);

            if (serverData != null && serverData.GetField("list").list.Count > 0)
            {
                lastMsgDate = GetStringForKey(serverData.GetField("list").list[serverData.GetField("list").list.Count - 1], "sent_date");
                lastMsgTime = GetStringForKey(serverData.GetField("list").list[serverData.GetField("list").list.Count - 1], "sent_time");
            }
            RestartTimer();
        }
    }

    private void ScrollDown() {

        // Animates from the current bar value to 1.2 over 0.2 s. Example: starting from 0.5, the
        // bar is set to 0.85 after 0.1 s.
        StartCoroutine(ScrollDownLerp(tableScrollBar.value, 1.2f, 0.2F));
    }

    private void ScrollUp()
    {
        tableScrollBar.Set(0, true);
    }

    IEnumerator ScrollDownLerp(float start, float finish, float time)
    {
        float elapsedTime = 0;
        // The loop stops once the elapsed time reaches the duration, so the last value set is the
        // one from the final frame before that point.
        while (elapsedTime < time)
        {
            tableScrollBar.Set(Mathf.Lerp(start, finish, (elapsedTime / time)), true);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public void TableScrolled() {
        
        if (dataLoaded)
        {
            // Any position below 0.99 counts as the user reading older messages.
            if (tableScrollBar.value < 0.99f)
            {
                forceScrollDown = false;
            }
            else {
                forceScrollDown = true;
            }
            GeneralScript.Log("Scroll Down: "+ forceScrollDown);
        }
        

    }

    private void DoSendMessage(Dictionary<string, string> serverRequest) {
        // Pausing the poll keeps a scheduled ReloadTable from running while the send is pending.
        // The send_chat reply calls ReloadTable, and the reply to that call restarts the timer.
        CancelInvoke("ReloadTable");
        ServerManager.instance.DoRequest(this.gameObject, "MPMSystem", "send_chat", serverRequest);
    }
    public void MPMSystem_send_chat(JSONObject serverData)
    {
        messageTextField.value = string.Empty;
        ReloadTable();
    }


    #endregion

    #region UI Actions
    public void TextFieldValueChanged(UIInput selectedTextField)
    {
        // Send is enabled only while the field holds at least one character.
        if (selectedTextField.value.Length > 0)
        {
            EnableButton(sendMessageButton);
        }
        else
        {
            DisableButton(sendMessageButton);
        }
    }

    public void TextFieldPushed(UIInput selectedTextField)
    {
        // Clears the placeholder text the first time the field is pushed.
        if (selectedTextField.value.Equals("<message>"))
        {
            selectedTextField.value = string.Empty;
        }
        selectedTextField.gameObject.GetComponent<UIButton>().enabled = false;
    }

    #endregion

    #region Button Actions
    public void SendButtonPushed(string textfieldValue) {
        Dictionary<string, string> serverRequest = new Dictionary<string, string>();

        // The current user is always the sender and otherUserID is the receiver.
        serverRequest.Add("sender_users_id", UserManager.instance.GetUserID().ToString());
        serverRequest.Add("receiver_users_id", otherUserID);
        serverRequest.Add("chat_txt", textfieldValue);
        DoSendMessage(serverRequest);
    }
    #endregion
}
