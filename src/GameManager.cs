/*
 * Keeps one persistent game-wide manager that ties together touch and mouse input, app pause and
 * resume, local and push notifications, cheat reports and a shared image cache. Each frame it
 * compares where and when a press began and ended, and passes a quick rightward swipe to the panel
 * manager. Pausing schedules local notifications from the values in mainStats and tells the
 * server. Resuming cancels them and refreshes or fully reinitializes the user, depending on how
 * long the app was away. Images are fetched once per name by coroutine, and every caller that
 * asked during the download is called back when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using Tastybits.NativeGallery;
using Firebase.Messaging;

public class GameManager : GeneralScript {

	// Singleton instance.
	public static GameManager instance = null;

	/// <summary>
	/// Filled only by SaveCommodities, which must run before GetCommodity, because GetCommodity
	/// iterates this array.
	/// </summary>
	static JSONObject[] commodities;
	IDownloadImage m_imageInterface;
	IUploadImage m_uploadImageInterface;

	public IDownloadImage imageInterface 
	{
		get { return m_imageInterface; }
		set { m_imageInterface = value; }
	}

	public IUploadImage uploadImageInterface 
	{
		get { return m_uploadImageInterface; }
		set { m_uploadImageInterface = value; }
	}

	public HeaderPanel headerPanel;
	bool tokenSent;
	/// <summary>
	/// Created in Start; its values are parsed as integers by SetLocalNotifications under the keys
	/// stamina, max_stamina, health, max_health and heat_value.
	/// </summary>
	public Dictionary<string, string> mainStats;
	/// <summary>
	/// When false, the next OnApplicationPause call skips all pause and resume handling and only
	/// sets this back to true, so exactly one event is ignored.
	/// </summary>
	public bool restartApp = true;

	/// <summary>
	/// Set in Start and on every handled pause; resume measures the seconds since this time.
	/// </summary>
	DateTime appClosedTime;

	/// <summary>
	/// Swipe state: the first position and date are recorded on press, the second on release, and
	/// Update compares them.
	/// </summary>
	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;
	float dragDistance;
	float errorRange;
	DateTime firstPressDate;
	DateTime secondPressDate;
	
	void Awake()
	{
		// The first instance becomes the singleton and later copies destroy their own game
		// objects; DontDestroyOnLoad keeps the survivor across scene loads.
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(gameObject);
		
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start () {
		// Screen.height is an int, so both thresholds use integer division: at 1920 pixels high,
		// dragDistance is 192 and errorRange is 38.
		dragDistance = Screen.height * 10 / 100;
		errorRange = Screen.height * 2 / 100;
		mainStats = new Dictionary<string, string>();

		appClosedTime = DateTime.Now;
	}
	
	/// <summary>
	/// Until this is called, no token reaches OnTokenReceived and the server never gets one.
	/// </summary>
	public void RegisterForNotifications()
	{
		FirebaseMessaging.TokenReceived += OnTokenReceived;
		FirebaseMessaging.MessageReceived += OnMessageReceived;
	}

	public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
		Log("Received Registration Token: " + token.Token);

		Dictionary<string, string> inParams = new Dictionary<string, string>();
		inParams.Add ("device_token", token.Token);
		ServerManager.instance.DoRequest(gameObject, "MPushNotifications", "save_device_token_unity", inParams, string.Empty, false);
	}

	public void OnMessageReceived(object sender, MessageReceivedEventArgs e) 
	{
		Log("Received a new message: " + e.Message);
	}

	// Update is called once per frame
	void Update () {

		bool touched = false;

		// Touch input takes priority; the mouse is checked only on frames with no touches, and
		// only the first touch is read.
		if (Input.touches.Length > 0)
		{
			Touch t = Input.GetTouch(0);
			
			if (t.phase == TouchPhase.Began)
			{
				firstPressPos = new Vector2(t.position.x, t.position.y);
				firstPressDate = DateTime.Now;
			}

			if (t.phase == TouchPhase.Ended)
			{
				secondPressPos = new Vector2(t.position.x, t.position.y);
				secondPressDate = DateTime.Now;
				touched = true;
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				firstPressDate = DateTime.Now;
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				secondPressDate = DateTime.Now;
				touched = true;
			}
		}

		if (touched)
		{
			double elapsedTimeInMilliseconds = (secondPressDate - firstPressDate).TotalMilliseconds;
			
			//provide the speed range in ms.
			if (elapsedTimeInMilliseconds < 250)
			{
				currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
				
				// Example at height 1920: a press from (100,500) to (400,520) in 200 ms gives x
				// 300 > 192 and y 20 within ±38, so it swipes right; leftward or steep swipes do
				// nothing.
				if(currentSwipe.x > dragDistance && currentSwipe.y > -errorRange && currentSwipe.y < errorRange)
				{
					PanelsManager.instance.SwipeRight();
				}
			}
		}
	}

	public void ResetAllLocalNotifications() {
		LocalNotification.CancelAllNotifications();
	}

	public void OnApplicationPause(bool pause) {
		Log("OnApplicationPause: " + pause);

		// IronSource is told about every pause change, even one skipped because restartApp is
		// false.
		IronSource.Agent.onApplicationPause(pause);

		if (restartApp) {
			if (pause) {
				Log("APP CLOSED");
				appClosedTime = DateTime.Now;
				SetLocalNotifications();
				ServerManager.instance.DoRequest(gameObject, "MUsers", "player_closed_application_with_notifications", null, string.Empty, false);
			} else {
				Log("APP STARTED");
				ResetAllLocalNotifications();

				// Only logged-in users (ID above 0) outside the create-account and authentication
				// panels are refreshed on resume.
				if (UserManager.instance.GetUserID() > 0) {
					if (PanelsManager.instance.GetActivePanelType() != PanelType.PanelTypeCreateAccount && 
					    PanelsManager.instance.GetActivePanelType() != PanelType.PanelTypeAuthenticationAccount) {
						double closedTime = (DateTime.Now - appClosedTime).TotalSeconds;
						Log("Offline: " + closedTime);
						
						// Away under 300 seconds, for example 120, does the lighter
						// UpdateUserBasicInfo(false); away for 600 seconds reinitializes the user.
						if (closedTime < 300) {
							UserManager.instance.UpdateUserBasicInfo(false);
						} else {
							UserManager.instance.Initialize();
						}
					}
				}
			}
		} else {
			Log("Set restartApp TRUE");
			restartApp = true;
		}
	}

	public void SetLocalNotifications() {
		// Cancels everything first, so the fixed ids 1 to 6 are scheduled afresh on each pause.
		ResetAllLocalNotifications();

		// Stat notifications need pmEnabled; the three return reminders below are always
		// scheduled. Stat strings must be integers, since int.Parse throws on anything else.
		if (UserManager.instance.pmEnabled) {
			string stamina;
			string maxStamina;
			if (mainStats.TryGetValue("stamina", out stamina) && mainStats.TryGetValue("max_stamina", out maxStamina) && int.Parse(stamina) < int.Parse(maxStamina)) {
				// Each missing point takes 5 minutes: stamina 40 of 50 gives 10 × 5 = 50 minutes,
				// a 3000-second delay.
				DateTime notificationTime = DateTime.Now.AddMinutes((int.Parse(maxStamina) - int.Parse(stamina)) * 5);
				Log ("LocalNotification STAMINA: " + notificationTime.ToString());
				LocalNotification.SendNotification(1, (int.Parse(maxStamina) - int.Parse(stamina)) * 5 * 60, "Stamina Full", 
				                                   "Your Stamina is full. Come back and do some actions.", new Color32(255, 68, 68, 255),
				                                   true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);
			}
			
			string health;
			string maxHealth;
			if (mainStats.TryGetValue("health", out health) && mainStats.TryGetValue("max_health", out maxHealth) && int.Parse(health) < int.Parse(maxHealth)) {
				DateTime notificationTime = DateTime.Now.AddMinutes((int.Parse(maxHealth) - int.Parse(health)) * 5);
				Log ("LocalNotification HEALTH: " + notificationTime.ToString());
				LocalNotification.SendNotification(2, (int.Parse(maxHealth) - int.Parse(health)) * 5 * 60, "Health Full", 
				                                   "Your Health is full. Come back and do some fights.", new Color32(255, 68, 68, 255),
				                                   true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);
			}
			
			string heat;
			if (mainStats.TryGetValue("heat_value", out heat) && int.Parse(heat) > 0) {
				// Each heat point takes 30 minutes: heat 2 gives 60 minutes, a 3600-second delay.
				DateTime notificationTime = DateTime.Now.AddMinutes(int.Parse(heat) * 30);
				Log ("LocalNotification HEAT: " + notificationTime.ToString());
				LocalNotification.SendNotification(3, (int.Parse(heat) * 30) * 60, "Heat Safe", 
				                                   "Your Heat is in the safe zone now!", new Color32(255, 68, 68, 255),
				                                   true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);
			}
		}

		// Delays are in seconds: 3, 7 and 30 days are 259200, 604800 and 2592000.
		LocalNotification.SendNotification(4, 3 * 24 * 60 * 60, "Come back", 
		                                   "The streets are watching and you are starting to look like an easy target.  Come keep your blocks clocking.", new Color32(255, 68, 68, 255),
		                                   true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);

		LocalNotification.SendNotification(5, 7 * 24 * 60 * 60, "Come back", 
		                                   "Real hustlers don't sleep. Wake up and handle your business.", new Color32(255, 68, 68, 255),
		                                   true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);

		LocalNotification.SendNotification(6, 30 * 24 * 60 * 60, "Come back", 
		                                   "The streets think you have retired and your empire is open for the taking. Come show them they are wrong.", new Color32(255, 68, 68, 255),
		                                   true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);
	}

	/// <summary>
	/// Cheat reports are sent only for a logged-in user; the three detection methods differ only in
	/// the event name.
	/// </summary>
	public void InjectionDetected() {
		if (UserManager.instance.GetUserID() > 0) {
			ServerManager.instance.DoRequest(gameObject, "MCheatDetection", "injection_detected", null, string.Empty, true);
		}
	}

	public void ObscuredDetected() {
		if (UserManager.instance.GetUserID() > 0) {
			ServerManager.instance.DoRequest(gameObject, "MCheatDetection", "obscured_detected", null, string.Empty, true);
		}
	}

	public void SpeedHackDetected() {
		if (UserManager.instance.GetUserID() > 0) {
			ServerManager.instance.DoRequest(gameObject, "MCheatDetection", "speed_hack_detected", null, string.Empty, true);
		}
	}

	/// <summary>
	/// Replaces the array with the dictionary's values in enumeration order; the keys are dropped.
	/// </summary>
	public void SaveCommodities(Dictionary<string, JSONObject> commoditiesTmp) {
		commodities = new JSONObject[commoditiesTmp.Count];

		int i = 0;
		foreach (KeyValuePair<string, JSONObject> current in commoditiesTmp) {
			commodities[i] = current.Value;
			i ++;
		}
	}

	/// <summary>
	/// Linear search for the first object whose id string equals commodityID.ToString(), so 7
	/// matches "7" but not "07"; returns null when none match.
	/// </summary>
	public JSONObject GetCommodity(int commodityID) {
		foreach (JSONObject jsonObj in commodities) {
			if (GetStringForKey(jsonObj, "id") == commodityID.ToString()) {
				return jsonObj;
			}
		}
		return null;
	}

	public JSONObject[] GetAllCommodities() {
		return commodities;
	}

	
	/// <summary>
	/// images caches finished textures by normalized name or URL; imagesLoading maps a name still
	/// downloading to the senders waiting for it. Both are static.
	/// </summary>
	static Hashtable images = new Hashtable();
	static Hashtable imagesLoading = new Hashtable();

	public void ReceivedMemoryWarning(string message) {
		// Every cached texture is destroyed, including those already returned by GetImage; later
		// requests download again. imagesLoading is left as is, so pending downloads still finish.
		foreach (Texture2D tex in images.Values) {
			DestroyImmediate(tex);
		}
		images.Clear();

		PanelsManager.instance.ForceHideAnnoucementPanel();
	}

	public bool isImageLoaded(string imgName) {
		return images.ContainsKey(imgName);
	}

	/// <summary>
	/// Returns the cached texture, or null while the image loads, after which the sender's
	/// ImageLoaded is called. A null or empty name falls back to default_avatar.png.
	/// </summary>
	public Texture2D GetImage(string imgName, IDownloadImage sender, bool fullURL = false, string identifier = "default") {

		if (IsNullOrEmpty(imgName)) {
			return GetImage("default_avatar.png", sender, false, identifier);
		}

		// Normalizes the key, for example "my pic.png" becomes "my_pic.png"; backslashes are
		// removed from full URLs as well.
		imgName = imgName.Replace(" ", "_").Replace("\\", string.Empty);

		// With avatars hidden, full URLs that point into the user, crew or cartel avatar folders
		// get the default avatar instead.
		if(! UserManager.instance.showAvatars) {            
			if (fullURL) {
				if (imgName.Contains("users_avatars") || imgName.Contains("crews_avatars") || imgName.Contains("cartels_avatars")) {
					return GetImage("default_avatar.png", sender, false, identifier);
				}
			}
		}

		if (images.ContainsKey(imgName)) {
			return (Texture2D)images[imgName];

		} else if (imagesLoading.ContainsKey(imgName)){
			List<IDownloadImage> imgSenders = (List<IDownloadImage>)imagesLoading[imgName];
			imgSenders.Add(sender);
			imagesLoading[imgName] = imgSenders;

		} else {
			List<IDownloadImage> imgSenders = new List<IDownloadImage>();
			imgSenders.Add(sender);
			imagesLoading.Add(imgName, imgSenders);

			// fullURL picks a direct download; otherwise the name is requested from the server's
			// image endpoint.
			if (fullURL) {
				StartCoroutine(loadURL(imgName, identifier));
			} else {
				StartCoroutine(loadImage(imgName, identifier));
			}
		}

		return null;
	}

	IEnumerator loadURL(string imgURL, string identifier) {
		Texture2D tmpTexture = new Texture2D(150, 150);
		
		string url = imgURL.Replace("\\/", "/");

		Log (url);
		
		WWW www = new WWW(url);
		yield return www;
		
		// The texture is filled before the error check, and every waiting sender gets it even on
		// error, but only a successful download is cached.
		www.LoadImageIntoTexture(tmpTexture);

		if(!IsNullOrEmpty(www.error)) {
			Log ("Error downloding image: " + www.error);
		} else {
			// The guard avoids a Hashtable.Add exception if the key was already cached.
			if ( ! images.ContainsKey(imgURL)) {
				images.Add (imgURL, tmpTexture);
			}
		}

		List<IDownloadImage> imgSenders = (List<IDownloadImage>)imagesLoading[imgURL];
		foreach (IDownloadImage sender in imgSenders) {
			sender.ImageLoaded(tmpTexture, identifier);
		}

		// Removing the entry lets a later request for the same name, for example after an error,
		// start a new download.
		imagesLoading.Remove (imgURL);
		www.Dispose();
		www = null;
	}

	IEnumerator loadImage(string imgName, string identifier) {
		Texture2D tmpTexture = new Texture2D(150, 150);

		string url = GeneralScript.API_BASE_URL + "?module=controls&class=MImages&event=get_image&user_id=" + UserManager.instance.GetUserID() + "&name=" + imgName + ServerManager.instance.AddServerKeys();
		
		Log (url);
		
		WWW www = new WWW(url);
		yield return www;
		
		www.LoadImageIntoTexture(tmpTexture);

		if(!IsNullOrEmpty(www.error)) {
			Log ("Error downloding image: " + www.error);
		} else {
			if ( ! images.ContainsKey(imgName)) {
				images.Add (imgName, tmpTexture);
			}
		}

		List<IDownloadImage> imgSenders = (List<IDownloadImage>)imagesLoading[imgName];
		foreach (IDownloadImage sender in imgSenders) {
			sender.ImageLoaded(tmpTexture, identifier);
		}

		imagesLoading.Remove (imgName);
		www.Dispose();
		www = null;
	}

	/// <summary>
	/// Opens the native gallery; the callback sends the picked image as PNG in the form field
	/// "upload" to the user, crew or cartel avatar endpoint, chosen by avatarType.
	/// </summary>
	public void UploadImage(IUploadImage sender, AvatarType avatarType, ImagePickerType pickerType = ImagePickerType.UIImagePickerControllerSourceTypeSavedPhotosAlbum) {
		NativeGalleryController.OpenGallery (delegate (Texture2D tex, ExifOrientation orientation) {
			if (tex != null) {
				Log ( "You picked the file : " + tex.name);

				WWWForm newForm = new WWWForm();
				newForm.AddBinaryData("upload", tex.EncodeToPNG());

				string url = GeneralScript.API_BASE_URL + "?module=controls&class=MUsers&event=upload_image&user_id=" + UserManager.instance.GetUserID() + ServerManager.instance.AddServerKeys();
				if(avatarType == AvatarType.AvatarTypeCrew)
					url = GeneralScript.API_BASE_URL + "?module=controls&class=MCrew&event=upload_crew_avatar&user_id=" + UserManager.instance.GetUserID() + ServerManager.instance.AddServerKeys();
				else if(avatarType == AvatarType.AvatarTypeCartel)
					url = GeneralScript.API_BASE_URL + "?module=controls&class=MCartel&event=upload_cartel_avatar&user_id=" + UserManager.instance.GetUserID() + ServerManager.instance.AddServerKeys();

				Log ("URL: " + url);

				StartCoroutine(Internal_SendPost(url, newForm, sender));
			} else {
				Log ("Upload Image Texture2D NULL");
				m_uploadImageInterface = sender;
				m_uploadImageInterface.ImageUploaded(null);
			}
		});
	}

	public IEnumerator Internal_SendPost(string url, WWWForm form, IUploadImage sender) {
		WWW www = new WWW(url, form);
		yield return www;
		
		Log ("Upload complete: " + www.text);

		// The response text is parsed as JSON and only its "data" field is passed on; the sender
		// is stored in m_uploadImageInterface before the call.
		JSONObject returnValue = new JSONObject(www.text);
		
		m_uploadImageInterface = sender;
		m_uploadImageInterface.ImageUploaded(returnValue.GetField("data"));
		www.Dispose();
		www = null;
	}
}
