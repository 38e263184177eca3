using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the player's own data and picks the first screen. Requests (replies come back to the
/// MUsers_* methods below):
///   MUsers/get_user_info {uniqID}: at start-up, after account creation or transfer, and on a long resume.
///   MUsers/get_user_basic_info: a refresh of the player fields.
/// Player fields, in both replies: id, nickname, avatar, motto, level, mentor_id, crew_id, crew_name,
///   cartel_id, cartel_name, in_jail, heat_status, account_created, user_profession, attack, defence,
///   jail_attack, jail_defence, slots_available, slots_total, storage_available, storage_total,
///   transport_available, transport_total, is_weapon_master, is_jail_boss, can_invite, can_kick,
///   can_bank, crew_can_invite, crew_can_kick, crew_can_bank, crew_can_vote (flags are 0/1),
///   special_attributes (array of rows).
/// get_user_info only: ask_for_pass (0/1), server_time (seconds since 1970, server clock),
///   commodities (object of commodity rows keyed by id, each with "id"), game_urls (object: tos,
///   privacy_policy, site, facebook, twitter, faq, wiki, app_store_android), show_avatars, sound,
///   forum_font, pm_enabled, strip_emoji. An id of 0 or none means the device has no account.
/// </summary>
public class UserManager : GeneralScript
{
	public static UserManager instance = null;

	#region USER DATA
	public string nickname = string.Empty;
	public string avatarURL = string.Empty;
	public string mottoText = string.Empty;
	public int playerLevel;
	public int mentorID;
	public string crewID = "0";
	public string crewName = string.Empty;
	public string cartelID = "0";
	public string cartelName = string.Empty;
	public string heatStatus = string.Empty;
	public string accountCreated = string.Empty;
	public int attack, defence, jailAttack, jailDefence;
	public int slotsAvailable, slotsTotal, storageAvailable, storageTotal, transportAvailable, transportTotal;
	public bool isWeaponMaster, isJailBoss, isBusted;
	public bool canInvite, canKick, canBank;
	public bool crewCanInvite, crewCanKick, crewCanBank, crewCanVote;
	public List<JSONObject> specialAttributesList = new List<JSONObject>();
	public Dictionary<string, JSONObject> gameURLS = new Dictionary<string, JSONObject>();
	#endregion

	#region SETTINGS
	public bool showAvatars = true;
	public bool soundON = true;
	public int forumFont;
	public bool pmEnabled;
	public bool stripEmoji;
	/// <summary>
	/// Local clock minus server clock, in seconds; ServerManager subtracts it to get server time.
	/// </summary>
	public double serverDateDiff;
	#endregion

	#region PRIVATE
	private int userID;
	private bool inJail;
	private ProfessionType professionType;
	private List<IUserManager> delegates = new List<IUserManager>();
	#endregion

	void Awake()
	{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(transform.gameObject);

		DontDestroyOnLoad(this.gameObject);
	}

	void Start()
	{
		Initialize();
	}

	#region REQUESTS
	public void Initialize()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("uniqID", GetUniqID());
		ServerManager.instance.DoRequest(gameObject, "MUsers", "get_user_info", parameters);
	}

	public void UpdateUserBasicInfo(bool showLoading = true)
	{
		ServerManager.instance.DoRequest(gameObject, "MUsers", "get_user_basic_info", null, string.Empty, showLoading);
	}

	public void registerDelegate(IUserManager userDelegate)
	{
		// Kept for good; a panel that registers on every visit is told once per refresh.
		if (!delegates.Contains(userDelegate)) {
			delegates.Add(userDelegate);
		}
	}
	#endregion

	#region SERVER RESPONSE
	public void MUsers_get_user_info(JSONObject serverData)
	{
		FillUserInfo(serverData);

		gameURLS = GetDictionaryForKey(serverData, "game_urls");
		showAvatars = GetIntegerForKey(serverData, "show_avatars") == 1;
		soundON = GetIntegerForKey(serverData, "sound") == 1;
		forumFont = GetIntegerForKey(serverData, "forum_font");
		pmEnabled = GetIntegerForKey(serverData, "pm_enabled") == 1;
		stripEmoji = GetIntegerForKey(serverData, "strip_emoji") == 1;

		GameManager.instance.SaveCommodities(GetDictionaryForKey(serverData, "commodities"));

		// Same clock as ServerManager's keys: local seconds since 1970 against the server's.
		DateTime epoch = new DateTime(1970, 1, 1);
		double serverTime = GetDoubleForKey(serverData, "server_time");
		serverDateDiff = (DateTime.Now - epoch).TotalSeconds - serverTime;
		if (GameManager.instance.headerPanel) {
			GameManager.instance.headerPanel.StartServeLocalTime(epoch.AddSeconds(serverTime));
		}

		if (userID <= 0) {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCreateAccount, "0");
		} else if (GetIntegerForKey(serverData, "ask_for_pass") == 1) {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeAuthenticationAccount);
		} else {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeHomeView);
		}

		NotifyDelegates(serverData);
	}

	public void MUsers_get_user_basic_info(JSONObject serverData)
	{
		FillUserInfo(serverData);

		// A right password refreshes the basic info from the lock screen, which then opens home.
		GameObject activePanel = PanelsManager.instance.GetActivePanelObject();
		if (activePanel && activePanel.GetComponent<GeneralPanel>().GetPanelType() == PanelType.PanelTypeAuthenticationAccount) {
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeHomeView);
		}

		NotifyDelegates(serverData);
	}

	private void FillUserInfo(JSONObject data)
	{
		userID = GetIntegerForKey(data, "id");
		nickname = GetStringForKey(data, "nickname");
		avatarURL = GetStringForKey(data, "avatar");
		mottoText = GetStringForKey(data, "motto");
		playerLevel = GetIntegerForKey(data, "level");
		mentorID = GetIntegerForKey(data, "mentor_id");
		SetCrewID(GetStringForKey(data, "crew_id"));
		crewName = GetStringForKey(data, "crew_name");
		SetCartelID(GetStringForKey(data, "cartel_id"));
		cartelName = GetStringForKey(data, "cartel_name");
		SetInJail(GetStringForKey(data, "in_jail"));
		heatStatus = GetStringForKey(data, "heat_status");
		accountCreated = GetStringForKey(data, "account_created");
		SetProfessionType(GetStringForKey(data, "user_profession"));

		attack = GetIntegerForKey(data, "attack");
		defence = GetIntegerForKey(data, "defence");
		jailAttack = GetIntegerForKey(data, "jail_attack");
		jailDefence = GetIntegerForKey(data, "jail_defence");
		slotsAvailable = GetIntegerForKey(data, "slots_available");
		slotsTotal = GetIntegerForKey(data, "slots_total");
		storageAvailable = GetIntegerForKey(data, "storage_available");
		storageTotal = GetIntegerForKey(data, "storage_total");
		transportAvailable = GetIntegerForKey(data, "transport_available");
		transportTotal = GetIntegerForKey(data, "transport_total");

		isWeaponMaster = GetIntegerForKey(data, "is_weapon_master") == 1;
		isJailBoss = GetIntegerForKey(data, "is_jail_boss") == 1;
		canInvite = GetIntegerForKey(data, "can_invite") == 1;
		canKick = GetIntegerForKey(data, "can_kick") == 1;
		canBank = GetIntegerForKey(data, "can_bank") == 1;
		crewCanInvite = GetIntegerForKey(data, "crew_can_invite") == 1;
		crewCanKick = GetIntegerForKey(data, "crew_can_kick") == 1;
		crewCanBank = GetIntegerForKey(data, "crew_can_bank") == 1;
		crewCanVote = GetIntegerForKey(data, "crew_can_vote") == 1;

		specialAttributesList = GetListForKey(data, "special_attributes");
	}

	private void NotifyDelegates(JSONObject userData)
	{
		// A copy, since a delegate may register another while being told.
		foreach (IUserManager userDelegate in delegates.ToArray()) {
			userDelegate.UserInfoUpdated(userData);
		}
	}
	#endregion

	#region GETTERS SETTERS
	public int GetUserID()
	{
		return userID;
	}

	public bool GetInJail()
	{
		return inJail;
	}

	/// <summary>
	/// "1" means in jail; the header shows that as Busted, so isBusted follows it.
	/// </summary>
	public void SetInJail(string value)
	{
		inJail = StringToInt(value) == 1;
		isBusted = inJail;
	}

	public void SetCrewID(string value)
	{
		crewID = value;
	}

	public void SetCartelID(string value)
	{
		cartelID = value;
	}

	public ProfessionType GetProfessionType()
	{
		return professionType;
	}

	/// <summary>
	/// The server sends the profession as its number; 0 means none.
	/// </summary>
	public void SetProfessionType(string value)
	{
		professionType = (ProfessionType)StringToInt(value);
	}

	public void SetPMEnabled(bool enabled)
	{
		pmEnabled = enabled;
	}
	#endregion
}
