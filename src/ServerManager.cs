/*
 * Sends game requests to the server one at a time and routes each reply back to the object that
 * asked for it. DoRequest builds a parameter set with time-based keys and any pending tutorial or
 * quest tags, serialises it to JSON, Base64-encodes and character-substitutes it, and posts it
 * through TORVONO.API with ServerCallback as the reply handler. Calls made while a request is in
 * flight wait in a queue, and ServerCallback sends the next one after handling a reply. Failures
 * show a Retry popup whose OK comes back through ConfirmButtonClicked to repeat the last request.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using TORVONO;

public class ServerManager : GeneralScript, IPopup
{
	public static ServerManager instance = null;
	public GameObject loadingView;
	public NotificationsNo newsNotification;
	public NotificationsNo chatNotification;
	public NotificationsNo crewNotification;
	public ObscuredString specialServerKey = string.Empty;
	
	private Text serverResponse;
	/// <summary>
	/// Receives the reply through SendMessage; when null the reply goes to this manager's own
	/// object.
	/// </summary>
	private GameObject gameObjectSender;
	/// <summary>
	/// Arguments of the most recent request sent, replayed by RetryLastRequest; it holds no sender,
	/// which comes from gameObjectSender.
	/// </summary>
	private Dictionary<string, object> lastRequest;
	/// <summary>
	/// True from posting a request until its reply or error arrives; while set, DoRequest queues
	/// calls instead of posting them.
	/// </summary>
	private bool requestInProgress;
	/// <summary>
	/// Only one request is in flight at a time, so a single callback name is enough.
	/// </summary>
	private string lastCallbackFunction = string.Empty;
	private Queue<Dictionary<string, object>> requestsQueue = new Queue< Dictionary<string, object> >();
	/// <summary>
	/// Tutorial and quest data from the last reply; each reply replaces or clears them, so they
	/// only tag the request that follows.
	/// </summary>
	private JSONObject tutorialInfo;
	private JSONObject questsInfo;
	private JSONObject questsNewInfo;
	/// <summary>
	/// Recomputed by UpdateSecurityKeys before each use.
	/// </summary>
	private string key1;
	private string key2;

	void Awake()
	{
		if (instance == null)
			instance = this;
		else if(instance != this)
			Destroy (transform.gameObject);
		
		DontDestroyOnLoad(this.gameObject);
		
		gameObjectSender = null;
		
		requestInProgress = false;
		
		key1 = string.Empty;
		key2 = string.Empty;
	}

	void Update()
	{
	}

	public void ForceLoadingView()
	{
		// Shows the loading view whether or not a request is running.
		loadingView.SetActive(true);
	}

	public void ShowLoadingView()
	{
		// Runs through Invoke from DoRequest, so the view appears only if the request is still in
		// flight by then.
		if (requestInProgress) {
			loadingView.SetActive(true);
		}
	}

	public void HideLoadingView()
	{
		loadingView.SetActive(false);
	}
	
	private void UpdateSecurityKeys()
	{
		ObscuredString pass = "YOUR_AES_PASSWORD";
		ObscuredString salt = "YOUR_AES_SALT";
		ObscuredString serverKey = "YOUR_SERVER_KEY";
		
		// Seconds since 1 January 1970, minus the client-server clock difference kept in
		// UserManager; both keys depend on this value. Example: 1000 seconds with a difference of
		// 4 gives 996.
		TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
		
		ObscuredDouble timeValue = t.TotalSeconds - UserManager.instance.serverDateDiff;
		// key1 is that time AES-encrypted; key2 is the MD5 of the same time text followed by the
		// server key and the user ID.
		key1 = Cryptography.AES_encrypt(timeValue.ToString(), (string)pass, (string)salt);
		
		ObscuredString hashInput = timeValue.ToString() + (string)serverKey + UserManager.instance.GetUserID().ToString();
		key2 = Md5Sum(((string)hashInput));
	}

	private static readonly Encoding Utf8Encoder = Encoding.GetEncoding("UTF-8", new EncoderReplacementFallback(string.Empty), new DecoderExceptionFallback());

	/// <summary>
	/// Replaces each character of source found in frm with the character at the same index in to;
	/// done flags stop a replaced character from being changed again by a later pair. to must be at
	/// least as long as frm. Example: MyStrTr("ab", "ab", "ba") gives "ba", not "aa".
	/// </summary>
	private string MyStrTr(string source, string frm, string to)
	{
		char[] src = source.ToCharArray();
		bool[] done = new bool[src.Length];
		for (int i = 0; i < src.Length; i++) {
			done [i] = false;
		}
		for (int i = 0; i < frm.Length; i++) {
			for (int j = 0; j < src.Length; j++) {
				if (!done[j] && src [j] == frm [i]) {
					src [j] = to [i];
					done [j] = true;
				}
			}
		}
		return new string (src);
	}


	public string AddServerKeys()
	{
		UpdateSecurityKeys();
		// Returns the keys and client details as query-string pairs beginning with '&', with only
		// the two keys escaped; each call refreshes the keys.
		return "&unity=1&key1=" + WWW.EscapeURL(key1) + "&key2=" + WWW.EscapeURL(key2) + "&app_ver=" + Application.version 
			+ "&platform=" + Application.platform.ToString() + "&build=" + BUILD_VER;
	}

	#region REQUEST 
	public void DoRequest(GameObject sender, string serverClass, string serverEvent, 
	                      Dictionary<string, string> serverParameters = null, string callBackFunction="", bool showLoadingView = true)
	{
		// Remembered unless a request is in flight (a queued one is remembered when it goes out), so
		// Retry repeats the most recent call sent, including one made while offline.
		if (!requestInProgress) {
		lastRequest = new Dictionary<string, object>();
		lastRequest.Add ("class", serverClass);
		lastRequest.Add ("event", serverEvent);
		lastRequest.Add ("parameters", serverParameters);
		lastRequest.Add ("callback", callBackFunction);
		lastRequest.Add ("loading", showLoadingView);
		
		gameObjectSender = sender;
		}
		
		// Offline, the call is neither queued nor posted; the popup's "retry" identifier routes OK
		// back to ConfirmButtonClicked.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Log ("Error. Check internet connection!");
			SimplePopup popup = (SimplePopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "This game requires an internet connection. Please check your connection and press Retry.", "retry", "Retry", "Cancel", "Result");
			popup.popupInterface = this;
			return;
		}
		
		if (showLoadingView) {
			// Invoke defers the check, and ShowLoadingView still shows nothing unless a request is
			// in progress by then.
			Invoke ("ShowLoadingView", 0);
		}
		
		if (requestInProgress) {
			Log("Request In Progress... Save request: "+serverClass+" / "+serverEvent);
			// The queued entry also keeps the sender, which lastRequest does not.
			Dictionary<string, object> waitingRequest = new Dictionary<string, object>();
			waitingRequest.Add ("class", serverClass);
			waitingRequest.Add ("event", serverEvent);
			waitingRequest.Add ("parameters", serverParameters);
			waitingRequest.Add ("sender", sender);
			waitingRequest.Add ("callback", callBackFunction);
			waitingRequest.Add ("loading", showLoadingView);
			requestsQueue.Enqueue(waitingRequest);
			Log("Requests Queue has " + requestsQueue.Count + " requests in waiting...");
		}else {
			// Set before posting; ServerCallback or WWWError clears it.
			requestInProgress = true;

			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("module", "controls");
			parameters.Add("class", serverClass);
			parameters.Add("event", serverEvent);
			
			parameters.Add("app_ver", Application.version);
			parameters.Add("platform", Application.platform.ToString());
			parameters.Add("unity", "1");
			parameters.Add("device_type","android");
			parameters.Add("on_live","1");
			// Only the device model is escaped among the built-in values; each request also gets a
			// fresh GUID.
			parameters.Add("device_generation", WWW.EscapeURL(SystemInfo.deviceModel.ToString()));
			Guid guid = System.Guid.NewGuid();
			parameters.Add("uuid",guid.ToString());


			// add tutorial infos
			if (tutorialInfo != null) {
				string serverClassEvent = serverClass.ToLower() + "/" + serverEvent.ToLower();
				// The Replace turns "\/" into "/" in the stored path before comparing. Example:
				// class "Crew" with event "Join" becomes "crew/join".
				string tutorialRequest = GetStringForKey(tutorialInfo, "tut_req").Replace("\\/", "/");
				if (serverClassEvent == tutorialRequest) {
					parameters.Add ("tutorial_step", GetStringForKey(tutorialInfo, "tutorial_step"));
				}
			}
			
			
			if (questsInfo != null) {
				// Quest data is looked up with a literal backslash-slash, e.g. "crew\/join",
				// unlike the tutorial path.
				string serverClassEvent = serverClass.ToLower() + @"\/" + serverEvent.ToLower();
				if (questsInfo.HasField(serverClassEvent)) {
					parameters.Add ("qid", GetStringForKey(questsInfo.GetField(serverClassEvent), "qid"));
				}
			}
			
			if (questsNewInfo != null) {
				string serverClassEvent = serverClass.ToLower() + @"\/" + serverEvent.ToLower();
				if (questsNewInfo.HasField(serverClassEvent)) {
					parameters.Add ("qid_new", GetStringForKey(questsNewInfo.GetField(serverClassEvent), "qid"));
				}
			}
			
			
			UpdateSecurityKeys();
			
			parameters.Add("key1", WWW.EscapeURL(key1));
			parameters.Add("key2", WWW.EscapeURL(key2));
			
			// user_id is sent only once the user has an ID above zero.
			if (UserManager.instance.GetUserID() > 0) {
				parameters.Add ("user_id", UserManager.instance.GetUserID().ToString());
			}


			// strReq only feeds the log line, and it lists the caller's values before escaping.
			string strReq = string.Empty;
			foreach (KeyValuePair<string, string> pair in parameters) {
				strReq += pair.Key + "=" + pair.Value + "/";
			}
			
			// Caller parameters never override built-in ones, so a duplicate key is skipped; only
			// an object of exactly Dictionary<string, string> type is merged.
			if (serverParameters != null && serverParameters.GetType() == typeof(Dictionary<string, string>)) {
				foreach (KeyValuePair<string, string> pair in serverParameters) {
					if (!parameters.ContainsKey(pair.Key)) {
						parameters.Add(pair.Key, WWW.EscapeURL(pair.Value));
						// for log
						strReq += pair.Key + "=" + pair.Value + "/";
					}
				}
			}
			
			Log ("REQUEST: " + strReq);
			
			// Without a callback name, the reply goes to a method named class_event, e.g.
			// "Crew_Join".
			if (IsNullOrEmpty (callBackFunction)) {
				lastCallbackFunction = serverClass+"_"+serverEvent;
			}else {
				lastCallbackFunction = callBackFunction;
			}

			Dictionary<string, string> formData = new Dictionary<string, string>();

			// base64  encode
			JSONObject jsonText = new JSONObject(parameters);
			// The two character tables here and in ServerCallback are the same strings in swapped
			// order, so each side reverses the other's substitution.
			formData.Add("RAW_POST", MyStrTr(GeneralScript.Base64Encode(jsonText.ToString()),"+={|}0123456789()ABCDEFGHIJKLMNOPQRSTUVWXYZ[]abcdefghijklmnopqrstuvwxyz", "ABCDEFGHIJKLMNOP[]0123456789QRST()abcdefghijklmnopqrstuvwxyzUVWXYZ{|}+="));
			if (serverEvent == "player_closed_application_with_notifications") {
				// This event is posted synchronously without a handler name, so the in-progress
				// flag is cleared here rather than in ServerCallback.
				TORVONO.API.PostSynchronous(this.gameObject, string.Empty, formData, string.Empty);
				requestInProgress = false;
			} else {
				TORVONO.API.Post(this.gameObject, string.Empty, formData, "ServerCallback");
			}
		}
	}

	public void DoRequest(string serverClass, string serverEvent, Dictionary<string, string> serverParameters)
	{
		// These overloads send without a sender, so the reply goes to this object, with the
		// class_event callback and the loading view.
		DoRequest(null, serverClass, serverEvent, serverParameters, string.Empty, true);
	}

	public void DoRequest(string serverClass, string serverEvent)
	{
		DoRequest(serverClass, serverEvent, null);
	}

	private void WWWError(string errorTxt)
	{
		// Clears the in-flight flag and hides the loading view before offering a retry; the queue
		// is not touched.
		LogWarning ("Server error: "+errorTxt);
		requestInProgress = false;
		loadingView.SetActive (false);
		SimplePopup popup = (SimplePopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "Server network error. Please check your connection and press Retry.", "retry", "Retry", "Cancel", "Result");
		popup.popupInterface = this;
	}
	#endregion

	#region SERVER RESPONSE
	private void ServerCallback(string encryptedData)
	{
		// Cleared before callbacks run, so a DoRequest made inside a callback is posted at once
		// rather than queued.
		requestInProgress = false;

		Log ("Server Response: "+encryptedData);
		string response;

		// decode response
		if (TORVONO.API.encodingStr == "both") {
			// The reply is decoded only when the API reports "both"; otherwise it is taken as
			// plain JSON.
			response = GeneralScript.Base64Decode(MyStrTr(encryptedData,"ABCDEFGHIJKLMNOP[]0123456789QRST()abcdefghijklmnopqrstuvwxyzUVWXYZ{|}+=", "+={|}0123456789()ABCDEFGHIJKLMNOPQRSTUVWXYZ[]abcdefghijklmnopqrstuvwxyz"));
		} else {
			response = encryptedData;
		}

		if (UserManager.instance.stripEmoji) {
			response = Regex.Replace(response, @"(\\u[a-zA-Z\d]{4})", string.Empty);
		}

		Log ("Server JSON: "+response);
		
		JSONObject data = new JSONObject(response);
		
		// Three outcomes: an empty parse, an object, or anything else; the first and last offer
		// Retry.
		if (IsNullOrEmpty (data.ToString())) {
			LogWarning ("There seems to be a problem with the server. Server response empty.");
			SimplePopup popup = (SimplePopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "There seems to be a problem with the server. Server response empty.", "retry", "Retry", "Cancel", "Result");
			popup.popupInterface = this;
		} else if (data.type == JSONObject.Type.OBJECT) {
			// An inner result other than "OK" is shown to the player, yet the callback still runs
			// with it.
			if (GetStringForKey (data, "response") == "OK") {
				//parse data
				JSONObject result;
				if (data.HasField ("data")) {
					
					result = data.GetField ("data");
					if (result.HasField ("result") && GetStringForKey(result, "result") != "OK") {
						// A result with extra_buttons uses the custom popup, otherwise the simple
						// one.
						if (result.HasField("extra_buttons")) {
							PanelsManager.instance.ShowPopup(PopupType.PopupTypeCustom, result);
						}else {
							PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, result);
						}
					}
					
					if (result.HasField("show_captcha") && GetStringForKey(result, "show_captcha") == "1") {
						PanelsManager.instance.ShowPopup(PopupType.PopupTypeCaptcha, result);
					}
					
				} else {
					// Without data the callback gets an empty object, so receivers still get a
					// JSONObject.
					result = new JSONObject();
				}
				
				if(gameObjectSender){
					// The callback name and sender belong to this reply because only one request
					// is in flight.
					gameObjectSender.SendMessage (lastCallbackFunction, result,SendMessageOptions.DontRequireReceiver);
				}else {
					gameObject.SendMessage(lastCallbackFunction, result,SendMessageOptions.DontRequireReceiver);
				}
				
				List<JSONObject>allAlerts = data.GetField("alerts").list;
				if (allAlerts.Count > 0) {
					PanelsManager.instance.ShowPopups(allAlerts);
				}

				// check for tutorial
				if (data.HasField ("tutorial_info")) {
					// tutorial_info comes from the top level of the reply and the quest fields
					// from its data; each is cleared when absent.
					tutorialInfo = data.GetField ("tutorial_info");
				} else {
					tutorialInfo = null;
				}
				if (result.HasField ("qsts")) {
					questsInfo = result.GetField ("qsts");
				} else {
					questsInfo = null;
				}
				if (result.HasField ("qsts_new")) {
					questsNewInfo = result.GetField ("qsts_new");
				} else {
					questsNewInfo = null;
				}
				
				// update header info
				Dictionary<string, string> headerStats = GetStringDictionaryForKey(data, "header_stats");
	
				// header_stats feed the header, UserManager and the three badges; a missing count
				// resets its badge to 0.
				if (headerStats.Count > 0) {
					if (GameManager.instance.headerPanel) {
						GameManager.instance.headerPanel.UpdateHeader (headerStats);
						GameManager.instance.mainStats = headerStats;
					}
					
					string tempString = string.Empty;
					
					if (UserManager.instance) {
						if (headerStats.TryGetValue("in_jail", out tempString)) {
							UserManager.instance.SetInJail(tempString);
						}
						if (headerStats.TryGetValue("crew_id", out tempString)) {
							UserManager.instance.SetCrewID(tempString);
						}
						if (headerStats.TryGetValue("cartel_id", out tempString)) {
							UserManager.instance.SetCartelID(tempString);
						}
					}

					tempString = string.Empty;
					int count = 0;
					if (headerStats.TryGetValue("news_count", out tempString)) {
						count = int.Parse(tempString);
					}
					newsNotification.UpdateWithNo(count);
					
					tempString = string.Empty;
					count = 0;
					if (headerStats.TryGetValue("chat_count", out tempString)) {
						count = int.Parse(tempString);
					}
					chatNotification.UpdateWithNo(count);
					
					tempString = string.Empty;
					count = 0;
					if (headerStats.TryGetValue("crew_count", out tempString)) {
						count = int.Parse(tempString);
					}
					crewNotification.UpdateWithNo(count);
					
				}

			} else {
				Log ("SERVER ERROR/ - response != OK");

				// On a non-OK response the popup shows the data's error text; with no data,
				// nothing is shown.
				if (data.HasField("data")) {
					JSONObject result;
					result = data.GetField ("data");
					string message = GetStringForKey (result, "error");
					SimplePopup popup = (SimplePopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, message, "retry", "Retry", "Cancel", "Result");
					popup.popupInterface = this;
				}
			}
		} else {
			Log ("SERVER ERROR/ - return object NOT JSONObject");
			SimplePopup popup = (SimplePopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "Server error, please retry...", "retry", "Retry", "Cancel", "Result");
			popup.popupInterface = this;
		}

		// other requests to make?
		if (requestsQueue.Count > 0) {
			// One waiting request is sent per reply; its own reply sends the next, so the queue
			// drains in order. Because the flag is now false, that call also becomes lastRequest
			// and sets gameObjectSender.
			Log ("REQUEST IN WAITING...");
			Dictionary<string, object> waitingRequest = requestsQueue.Dequeue();
			if (waitingRequest != null) {
				DoRequest((GameObject)waitingRequest["sender"],(string)waitingRequest["class"], (string)waitingRequest["event"], (Dictionary<string, string>)waitingRequest["parameters"], (string)waitingRequest["callback"], (bool)waitingRequest["loading"]);
			}
		}

		// Hidden last, after the callbacks and any dequeued post.
		loadingView.SetActive (false);
	}

	//RETRY - LAST REQUEST - is called by CONFIRM-CANCEL popup
	public void RetryLastRequest()
	{
		// Resends the stored class, event, parameters, callback and loading flag, with whatever
		// gameObjectSender currently holds.
		Log ("Retry Last Request");
		DoRequest (gameObjectSender, (string)lastRequest ["class"], (string)lastRequest ["event"],
		          (Dictionary<string, string>)lastRequest ["parameters"], (string)lastRequest ["callback"], (bool)lastRequest ["loading"]);
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked,Dictionary<string, string> paramsDict)
	{
		// Only OK on a popup with identifier "retry" acts; Cancel leaves the request unsent.
		if (okClicked) {
			if (sender.identifier == "retry") {
				RetryLastRequest();
			}
		}
	}

	private void accessData(JSONObject obj){
		// Visits every nested value of objects and arrays depth first; leaf types do nothing, so a
		// call has no effect beyond the walk.
		switch(obj.type){
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				JSONObject j = obj.list[i];
				accessData(j);
			}
			break;
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list){
				accessData(j);
			}
			break;
		case JSONObject.Type.STRING:
			break;
		case JSONObject.Type.NUMBER:
			break;
		case JSONObject.Type.BOOL:
			break;
		case JSONObject.Type.NULL:
			break;
		}
	}
	#endregion
}
