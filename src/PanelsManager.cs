/*
 * Switches the game's full-screen panels and its popups, all found once under two scene parents
 * and afterwards only shown, hidden or moved. A panel shown normally is moved into the main scroll
 * view, and its previous parent is remembered so it can be put back when another panel replaces
 * it. Account and loading panels are instead shown with the main view hidden. Panels shown in the
 * scroll view are pushed onto a history stack with the data they were given, and ShowLastPanel
 * replays the entry below the top to go back. Awake must run before Start, and both before any
 * ShowPanel call.
 */
using UnityEngine;
using TORVONO;
using System.Collections;
using System.Collections.Generic;


public class PanelsManager : GeneralScript
{
	public static PanelsManager instance = null;

	public GameObject mainView;
	public GameObject mainScrollView;
	public UISlider mainScrollBar;
	public AnnoucementPanel annoucementPanel;
	public GameObject panelsParent;
	public GameObject popupsParent;
	public GameObject crewCartelSelectionWidget;

	#region PRIVATE
	/// <summary>
	/// Filled in Awake with every GeneralPanel under panelsParent, inactive ones included;
	/// FindPanel returns the first match in this order, so a second panel of the same PanelType is
	/// never reached.
	/// </summary>
	private GeneralPanel[] allPanels;
	private GeneralPopup[] allPopups;
	/// <summary>
	/// Null until Start assigns the loading panel; ShowPanel deactivates it unconditionally, so
	/// Start must have run first.
	/// </summary>
	private GameObject activePanel = null;
	private PanelType activePanelType;
	/// <summary>
	/// The parent the active panel had before it was moved into the scroll view; ShowPanel puts the
	/// panel back there when another one replaces it.
	/// </summary>
	private Transform activeParentTranform;
	private GameObject activePopup = null;
	/// <summary>
	/// Back-button history: each entry pairs a panel type with the string or JSONObject it was
	/// shown with, or null. The stack is created in Start.
	/// </summary>
	private Stack<KeyValuePair<PanelType, System.Object>> oldPanels;
	/// <summary>
	/// Set while banners exist; home views show the announcement panel only while this is true.
	/// </summary>
	private bool isAnnouncementPanelActive = false;
	private List<JSONObject> announcementPanelArr = null;
	/// <summary>
	/// Once ForceHideAnnoucementPanel sets this, nothing in this class clears it, so later campaign
	/// updates are ignored.
	/// </summary>
	private bool hideAnnoucementPanel = false;

	private Hashtable flurryEvents;
	#endregion
		
	void Awake()
	{
		// The first instance becomes the shared one; a later copy removes its own game object.
		if (instance == null)
			instance = this;
		else if(instance != this)
			Destroy (transform.gameObject);
		
		DontDestroyOnLoad(this.gameObject);
		
		//GET ALL PANELS FROM HIRARCHY
		GeneralPanel[] allPanelsArr = panelsParent.GetComponentsInChildren<GeneralPanel>(true);
		// The copy loops give allPanels and allPopups the same order as the
		// GetComponentsInChildren results.
		allPanels = new GeneralPanel[allPanelsArr.Length];
		int indexTemp = 0;
		foreach (GeneralPanel panel in allPanelsArr) {
			allPanels[indexTemp] = panel;
			indexTemp++;
		}
		//GET ALL POPUPS FROM HIRARCHY
		GeneralPopup[] allPopupsArr = popupsParent.GetComponentsInChildren<GeneralPopup>(true);
		allPopups = new GeneralPopup[allPopupsArr.Length];
		indexTemp = 0;
		foreach (GeneralPopup popup in allPopupsArr) {
			allPopups[indexTemp] = popup;
			indexTemp++;
		}
		
		// Everything starts inactive; from then on only the panel or popup in use is activated.
		HideAll();
	}

	void Start()
	{
		FlurryAnalytics.Instance.replicateDataToUnityAnalytics = true;
		FlurryAnalytics.Instance.StartSession("YOUR_FLURRY_API_KEY", "YOUR_FLURRY_SECOND_API_KEY", true);
		
		// mainView stays hidden while the loading panel, which is shown outside it, is the active
		// one.
		mainView.SetActive(false);
		
		
		// The loading panel is only recorded as active here, not activated; activePanelType keeps
		// its default value until the first ShowPanel.
		activePanel = FindPanel(PanelType.PanelTypeLoadingView);
		// Remembered so the first ShowPanel can return the loading panel to this parent.
		activeParentTranform = activePanel.gameObject.transform.parent;
		
		oldPanels = new Stack<KeyValuePair<PanelType, System.Object>>();
	}

	private void HideAll()
	{
		foreach (var panel in allPanels)
			panel.gameObject.SetActive(false);
		foreach (var popup in allPopups)
			popup.gameObject.SetActive(false);
	}

	#region SCROLL
	public void SwipeRight()
	{
		// On the cartel wars map, whose scroll view moves in every direction, a right swipe does
		// not go back.
		if (activePanelType != PanelType.PanelTypeCartelWarsMap) {
			ShowLastPanel ();
		}
	}
	
	public void ScrollUp(float scrollUp = 0)
	{
		// Zero, the default, snaps the scroll view back to its start; any other value is passed to
		// Scroll. UpdatePosition runs in both cases.
		if (scrollUp == 0) {
			mainScrollView.GetComponent<UIScrollView>().ResetPosition();
		}else {
			mainScrollView.GetComponent<UIScrollView>().Scroll(scrollUp, 0.25f);
		}
			
		mainScrollView.GetComponent<UIScrollView>().UpdatePosition();
	}
	#endregion

	public GameObject GetActivePanelObject()
	{
		return activePanel;
	}

	public PanelType GetActivePanelType()
	{
		return activePanelType;
	}
	#region panels
	/// <summary>
	/// Linear search; returns null when no panel has the type, which ShowPanel reports as a
	/// warning.
	/// </summary>
	private GameObject FindPanel(PanelType panelType)
	{
		GameObject panelGameObj = null;
		foreach (var panel in allPanels) {
			if (panel.GetPanelType() == panelType) {
				panelGameObj = panel.gameObject;
				break;
			}
		}
		return panelGameObj;
	}

	public void ShowPanel(PanelType panelType, string data = null, bool callUpdatePanel = true, 
	                      JSONObject jsonData = null, GameObject sender = null, bool isBackButton = false)
	{
		// Opening a panel hides the crew/cartel selection widget, as each popup method here also
		// does.
		ShowCrewCartelSelectionWidget(false);
		GameObject panel = FindPanel(panelType);
		if (panel != null) {
			
			// Asking for the home view while already on it does nothing, not even a data refresh.
			if (panelType == PanelType.PanelTypeHomeView && activePanelType == PanelType.PanelTypeHomeView) {
				return;
			}
			
			activePanel.SetActive(false);
			// The announcement panel appears only on the home view and its sections, and only
			// while banners exist.
			switch (panelType) {
			case PanelType.PanelTypeHomeView:
			case PanelType.PanelTypeHomeView_CartelWars:
			case PanelType.PanelTypeHomeView_Casino:
			case PanelType.PanelTypeHomeView_Economy:
			case PanelType.PanelTypeHomeView_InfoLinks:
			case PanelType.PanelTypeHomeView_Store:
			case PanelType.PanelTypeHomeView_People:
			case PanelType.PanelTypeHomeView_Services:
				annoucementPanel.gameObject.SetActive(isAnnouncementPanelActive);
				break;
			default:
				annoucementPanel.gameObject.SetActive(false);
				break;
			}
			
			// Account and loading panels are shown without mainView and never enter the history;
			// every other panel goes into the scroll view.
			if(panelType != PanelType.PanelTypeCreateAccount 
			   && panelType != PanelType.PanelTypeTransferAccount 
			   && panelType != PanelType.PanelTypeLoadingView 
			   && panelType != PanelType.PanelTypeAuthenticationAccount) 
			{
				mainScrollView.GetComponent<UIScrollView>().ResetPosition();
				// The outgoing panel goes back under its remembered parent before the incoming
				// panel's parent is recorded; swapping these steps would leave the outgoing panel
				// in the scroll view.
				activePanel.transform.SetParent(activeParentTranform,false);
				mainView.SetActive(true);
				
				activeParentTranform = panel.transform.parent;
				
				activePanel = panel;
				if (sender != null) {
					activePanel.GetComponent<GeneralPanel>().sender = sender;
				}
				// Parented without keeping world position, then scale and scroll view position are
				// reset so the panel sits at the top of the view.
				activePanel.transform.SetParent(mainScrollView.transform, false);
				
				activePanel.transform.localScale = Vector3.one;
				mainScrollView.transform.position = Vector3.zero;

				ScrollUp();
				
				// Re-showing the type already on top refreshes the panel without a new history
				// entry; the empty-stack case records the first panel. Example: with history
				// [Home], showing Store gives [Home, Store] and the back button gets 2.
				if (activePanelType != panelType || oldPanels.Count == 0) {
					KeyValuePair<PanelType, System.Object> panelInfo;
					// A JSONObject wins over the string when both are given, so going back replays
					// the panel with the JSON.
					if (jsonData != null) {
						panelInfo = new KeyValuePair<PanelType, System.Object>(panelType, jsonData);
					}else {
						panelInfo = new KeyValuePair<PanelType, System.Object>(panelType, data);
					}
					oldPanels.Push(panelInfo);

					GameManager.instance.headerPanel.UpdateBackButton(oldPanels.Count);
				}
				
				activePanelType = panelType;
				
				GameManager.instance.headerPanel.UpdateTitleLabel(activePanel.GetComponent<GeneralPanel>().GetPanelTitle());
				
				// Only the map scrolls in every direction; every other panel scrolls vertically.
				if (panelType == PanelType.PanelTypeCartelWarsMap) {
					mainScrollView.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Unrestricted;
				}else {
					mainScrollView.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
				}
			}else {
				// The outgoing panel goes back to the parent it came from here too, so it does not
				// stay in the scroll view.
				activePanel.transform.SetParent(activeParentTranform,false);
				activeParentTranform = panel.transform.parent;
				mainView.SetActive(false);
				activePanel = panel;
				activePanelType = panelType;
			}
			
			activePanel.SetActive(true);
			
			if (callUpdatePanel) {
				// push data
				if (!IsNullOrEmpty(data)) {
					// String data takes priority over JSON; with neither, the panel gets
					// isBackButton, so it can tell a return through the history from a fresh open.
					// DontRequireReceiver lets panels without UpdateServerInfo be shown without
					// error.
					activePanel.SendMessage ("UpdateServerInfo", data, SendMessageOptions.DontRequireReceiver);
				} else if (jsonData && !jsonData.IsNull) {
					activePanel.SendMessage("UpdateServerInfo", jsonData, SendMessageOptions.DontRequireReceiver);
				} else {
					activePanel.SendMessage ("UpdateServerInfo", isBackButton, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// Each successful show logs an analytics event named by the panel title.
			FlurryAnalytics.Instance.LogEvent(activePanel.GetComponent<GeneralPanel>().GetPanelTitle());
		} else {
			LogWarning ("Panel not found: " + panelType);
		}
	}

	public void ShowLastPanel()
	{
		// The top entry is the current panel, so going back needs two: it drops the current one
		// and pops the one below, which ShowPanel pushes again because its type differs or the
		// stack is empty. Example: [Home, Store, Shop] on Shop becomes [Home], then [Home, Store].
		// With fewer than two entries only the back button is refreshed.
		if (oldPanels.Count >= 2) {
			oldPanels.Pop();
			KeyValuePair<PanelType, System.Object> panelInfo = oldPanels.Pop();
			// The stored value is replayed as it was given, with isBackButton set.
			if (panelInfo.Value == null) {
				ShowPanel(panelInfo.Key, null, true, null, null, true);
			} else if (panelInfo.Value.GetType() == typeof(string)) {
				ShowPanel(panelInfo.Key, (string)panelInfo.Value, true, null, null, true);
			} else if (panelInfo.Value.GetType() == typeof(JSONObject)) {
				ShowPanel(panelInfo.Key, null, true, (JSONObject)panelInfo.Value, null, true);
			}
		}
		GameManager.instance.headerPanel.UpdateBackButton(oldPanels.Count);
	}
	#endregion

	#region POPUPS
	/// <summary>
	/// The same lookup as FindPanel, over the popups.
	/// </summary>
	private GameObject FindPopup(PopupType popupType)
	{
		GameObject popupGameObj = null;
		foreach (var popup in allPopups) {
			if (popup.GetPopupType() == popupType) {
				popupGameObj = popup.gameObject;
				break;
			}
		}
		return popupGameObj;
	}

	/// <summary>
	/// Shows the popup as it is, without changing its title, buttons or content.
	/// </summary>
	public GeneralPopup ShowPopup(PopupType popupType)
	{
		ShowCrewCartelSelectionWidget(false);
		GameObject popup = FindPopup(popupType);
		if (popup != null) {
			// Only the most recently shown popup is tracked; HideActivePopup acts on that one
			// alone.
			activePopup = popup;
			activePopup.SetActive(true);
			return activePopup.GetComponent<GeneralPopup>();
		} else {
			LogWarning ("POPUP not found: "+popupType);
		}
		return null;
	}

	public GeneralPopup ShowPopup(PopupType popupType, JSONObject data, string identifier = "default")
	{
		ShowCrewCartelSelectionWidget(false);
		GameObject popup = FindPopup(popupType);
		if (popup != null) {
			activePopup = popup;
			activePopup.SetActive(true);
			// Fixed title and OK/Cancel labels. The identifier lets the popup's receiver tell its
			// popups apart; ServerManager, for one, retries only on "retry".
			activePopup.GetComponent<GeneralPopup>().UpdateTitle("Result");
			activePopup.GetComponent<GeneralPopup>().UpdatePopupButtons("OK", "Cancel");
			activePopup.GetComponent<GeneralPopup>().UpdatePopup(data);
			activePopup.GetComponent<GeneralPopup>().SetIdentifier(identifier);

			return activePopup.GetComponent<GeneralPopup>();
		} else {
			LogWarning ("POPUP not found: "+popupType);
		}
		return null;
	}
	
	public GeneralPopup ShowPopup(PopupType popupType, string data, string identifier="default", 
	                              string btnOKTitle="OK", string btnCancelTitle="Cancel", string title="Result")
	{
		ShowCrewCartelSelectionWidget(false);
		GameObject popup = FindPopup(popupType);
		if (popup != null) {
			activePopup = popup;
			activePopup.SetActive(true);
			
			// Unlike the JSON overload, the title and button labels come from the arguments and
			// are applied after the content.
			popup.GetComponent<GeneralPopup>().SetIdentifier(identifier);
			activePopup.GetComponent<GeneralPopup>().UpdatePopup(data);
			activePopup.GetComponent<GeneralPopup>().UpdateTitle(title);
			activePopup.GetComponent<GeneralPopup>().UpdatePopupButtons(btnOKTitle, btnCancelTitle);

			return activePopup.GetComponent<GeneralPopup>();
		} else {
			LogWarning ("POPUP not found: "+popupType);
		}
		return null;
	}

	/// <summary>
	/// Every non-empty alert opens its own popup: the second and later alerts of the list open in a
	/// copy of the custom popup, which goes when it closes. Tutorial alerts pass on only their
	/// tutorial_info field, and the last popup shown becomes activePopup.
	/// </summary>
	public void ShowPopups(List<JSONObject> popupsArr)
	{
		foreach (var alert in popupsArr)
			Log (alert.ToString());
		
		// Tutorial alerts do not set this, so the next custom alert still uses the popup in the
		// scene rather than a copy.
		bool alertShown = false;
		foreach (var alert in popupsArr) {
			if (!IsNullOrEmpty (alert.ToString())) {
				if (GetStringForKey (alert, "alert_type") == "tutorial") {
					ShowPopup(PopupType.PopupTypeTutorial, alert.GetField("tutorial_info"),"default");
				}else if (alertShown) {
					// The copy is made from the scene popup and parented under popupsParent like
					// the originals.
					activePopup = (GameObject)Instantiate(FindPopup(PopupType.PopupTypeCustom));
					activePopup.transform.SetParent(popupsParent.transform, false);
					activePopup.GetComponent<CustomPopup>().destroyOnClose = true;
					activePopup.GetComponent<GeneralPopup>().UpdateTitle("Result");
					activePopup.GetComponent<GeneralPopup>().UpdatePopup(alert);
				}else {
					ShowPopup (PopupType.PopupTypeCustom, alert,"default");
					alertShown = true;
				}
			}
		}
		ShowCrewCartelSelectionWidget(false);
	}

	public void HideActivePopup()
	{
		// Acts on the last popup shown here, or the last copy made in ShowPopups.
		activePopup.SetActive(false);
	}
	#endregion

	#region ANNOUNCEMENTS PANEL
	public void UpdateAnnoucementPanel(JSONObject info)
	{
		// Once forced hidden, campaign updates are dropped before the info is read.
		if (hideAnnoucementPanel) return;
		// A missing campaigns field or an empty list clears the flag; banners are rebuilt only for
		// a non-empty list. The panel appears at once only on the plain home view, and home
		// sections pick it up on their next ShowPanel.
		if (info.HasField("campaigns")) {
			JSONObject campaigns = info.GetField("campaigns");
			announcementPanelArr = campaigns.list;
			Log ("GOT ads: "+announcementPanelArr.Count);
			if (announcementPanelArr.Count > 0) {
				annoucementPanel.CreateBanners(announcementPanelArr);
				isAnnouncementPanelActive = true;
				if (activePanelType == PanelType.PanelTypeHomeView) {
					annoucementPanel.gameObject.SetActive(true);
				}
				ScrollUp();
			}else {
				isAnnouncementPanelActive = false;
			}
		}else {
			isAnnouncementPanelActive = false;
		}
	}

	public void ForceHideAnnoucementPanel()
	{
		// Latches hideAnnoucementPanel, so the panel stays hidden for later updates too.
		hideAnnoucementPanel = true;
		annoucementPanel.gameObject.SetActive(false);
		isAnnouncementPanelActive = false;
	}
	#endregion

	//WEBVIEW specially for help on ALL PANELS
	public void ShowHelpForCurrentPanel()
	{
		JSONObject helpActionParams = new JSONObject();
		helpActionParams.AddField("type", "help");
		// The page is the integer value of the current PanelType as text, so an enum value of 7
		// gives "7".
		helpActionParams.AddField("page", ((int)activePanelType).ToString());
		ShowPopup (PopupType.PopupTypeWebView, helpActionParams, "default");
		ShowCrewCartelSelectionWidget(false);
	}


	//SELECTION CREW or CARTEL
	public void ShowCrewCartelSelectionWidget(bool showWidget)
	{
		if (showWidget) {
			crewCartelSelectionWidget.SetActive(true);
		}else {
			crewCartelSelectionWidget.SetActive(false);
		}
	}

	public bool ShouldChangeMyCrewViewForActiveSelection(PanelType activePanelType)
	{
		// The parameter hides the field of the same name, so the check uses the caller's type.
		// Returns true only after switching to another panel with data "0", so the caller can skip
		// its own update.
		int crewID = StringToInt (UserManager.instance.crewID);
		int cartelID = StringToInt (UserManager.instance.cartelID);
		// Example: when StringToInt gives crew 12 and cartel 0 while on PanelTypeMyCartel, My Crew
		// is shown; with both at zero or below, join-or-form is shown instead.
		if (activePanelType == PanelType.PanelTypeCrewJoinOrForm) {
			if (crewID > 0) {
				instance.ShowPanel(PanelType.PanelTypeMyCrew, "0");
				return true;
			}
		} else if (activePanelType == PanelType.PanelTypeMyCrew) {
			if (crewID <= 0) {
				instance.ShowPanel(PanelType.PanelTypeCrewJoinOrForm, "0");
				return true;
			}
		} else if (activePanelType == PanelType.PanelTypeMyCartel) {
			if (cartelID <= 0 && crewID > 0) {
				instance.ShowPanel(PanelType.PanelTypeMyCrew, "0");
				return true;
			}else if (cartelID <= 0 && crewID <= 0) {
				instance.ShowPanel(PanelType.PanelTypeCrewJoinOrForm, "0");
				return true;
			}
		}
		return false;
	}
}
