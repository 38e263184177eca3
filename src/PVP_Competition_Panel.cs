/*
 * Asks the server for the active PVP competition, then in MFightCompetitions_active_competition
 * hides every view and shows the one matching the reply: not joined, joined but not started,
 * started or ended. Started and ended states, and the players overlay, fill a child table from the
 * "competition_users" list of the stored reply. Each of the three known states reloads a seconds
 * countdown that UpdateTimer redraws once a second through Invoke, always writing into the label
 * of whichever view is active. Joining sends add_new_user, whose reply reloads the whole panel.
 */
using UnityEngine;

public class PVP_Competition_Panel : GeneralPanel 
{
	public GameObject PVPNotJoined;
	public GameObject PVPNotStarted;
	public GameObject PVPStarted;
	public GameObject PVPEnded;
	public GameObject PVPPlayers;
	public UILabel competitionTimerLabel;
	public UILabel competitionTimerUserInLabel;
	public UILabel competitionTimerStartedLabel;
	public UILabel competitionTimerEndedLabel;
	/// <summary>
	/// Reset from "sec_remaining" on each reply and reduced by one second per UpdateTimer tick.
	/// </summary>
	private System.TimeSpan remainingTime;
	/// <summary>
	/// Last active_competition reply; PlayersRegisteredButton reads "competition_users" from it
	/// again, so it is null until the first reply arrives.
	/// </summary>
	private JSONObject serverInfo;
	/// <summary>
	/// Stays "0" until a reply supplies an id; ShowAttacksLog passes it into the popup data.
	/// </summary>
	private string competitionID = "0";

	public override string GetPanelTitle()
	{
		return "PVP Competition";
	}
	
	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypePVPCompetition;
	}

	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "active_competition", null);
	}
	
	//WebCallback functions
	public void MFightCompetitions_active_competition(JSONObject serverData)
	{
		serverInfo = serverData;
		JSONObject competitionInfo = serverData.GetField("active_competition");
		JSONObject activeUserInfo = serverData.GetField("active_user");
		competitionID = GetStringForKey(competitionInfo, "id");
		// All five views are hidden first so only the branch below turns one back on; this also
		// closes the players overlay on every refresh.
		PVPNotJoined.gameObject.SetActive(false);
		PVPNotStarted.gameObject.SetActive(false);
		PVPStarted.gameObject.SetActive(false);
		PVPPlayers.gameObject.SetActive(false);
		PVPEnded.gameObject.SetActive(false);
		// A status other than "open", "started" or "ended" leaves every view hidden and does not
		// restart the countdown.
		if(GetStringForKey(competitionInfo, "status") == "open")
		{
			// Only 0 counts as not registered; any other number shows the joined-but-waiting view.
			if(GetIntegerForKey(competitionInfo, "user_already_registered") == 0)
			{
				//PVP NOT JOINED
				PVPNotJoined.gameObject.SetActive(true);
			}
			else
			{
				//PVP JOINED NOT STARTED
				PVPNotStarted.gameObject.SetActive(true);
			}
			remainingTime = System.TimeSpan.FromSeconds(GetDoubleForKey(competitionInfo, "sec_remaining"));
			// Cancelling first keeps a countdown from an earlier reply from running beside the new
			// one, which would tick the time down twice per second.
			CancelInvoke ();
			UpdateTimer ();
		}
		else if(GetStringForKey(competitionInfo, "status") == "started")
		{
			//PVP STARTED
			PVPStarted.gameObject.SetActive(true);
			PVPStarted.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverInfo.GetField("competition_users").list, this.gameObject);
			remainingTime = System.TimeSpan.FromSeconds(GetDoubleForKey(competitionInfo, "sec_remaining"));
			CancelInvoke ();
			UpdateTimer ();
		}
		else if(GetStringForKey(competitionInfo, "status") == "ended")
		{
			//PVP ENDED
			PVPEnded.gameObject.SetActive(true);
			PVPEnded.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverInfo.GetField("competition_users").list, this.gameObject);
			remainingTime = System.TimeSpan.FromSeconds(GetDoubleForKey(competitionInfo, "sec_remaining"));
			CancelInvoke ();
			UpdateTimer ();
		}
		UpdatePanel (competitionInfo);
		UpdatePanel (activeUserInfo);
	}

	public void DoJoinCompetition()
	{
		ServerManager.instance.DoRequest(this.gameObject, "MFightCompetitions", "add_new_user", null);
	}
	
	/// <summary>
	/// The reply content is ignored; a full reload shows the new registration state.
	/// </summary>
	public void MFightCompetitions_add_new_user(JSONObject serverData){
		UpdateServerInfo(false);
	}

	public void ShowAttacksLog(string groupNo)
	{
		JSONObject attackLogData = new JSONObject();
		attackLogData.AddField("competitionID", competitionID);
		attackLogData.AddField("groupNo", groupNo);
		PanelsManager.instance.ShowPopup(PopupType.PopupPVPAttacksLog,attackLogData,"default");
	}

	//** BUTTON CLICKED FUNCTIONS **
	public void JoinCompetitionButton()
	{
		DoJoinCompetition ();
	}

	public void PlayersRegisteredButton()
	{
		PVPPlayers.gameObject.SetActive(true);
		PVPPlayers.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(serverInfo.GetField("competition_users").list, this.gameObject);
	}

	public void ClosePlayersRegisteredButton()
	{
		PVPPlayers.gameObject.SetActive(false);
	}

	public void WeaponsConfigurationButton()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypePVPWeaponsConfiguration);
	}

	//** Countdown **
	void UpdateTimer ()
	{
		// Example: 90061 seconds gives 1 day, 1 hour, 1 minute, 1 second and prints "01:01:01:1";
		// D1 pads seconds to one digit only, so 45 prints as "45". Once the panel is inactive no
		// further tick is scheduled.
		if (this.gameObject.activeInHierarchy && remainingTime.TotalSeconds > 0) 
		{
			// Order matters: the last branch covers the joined-but-waiting view and any case where
			// none of the other three views is active.
			if(PVPNotJoined.gameObject.activeInHierarchy)
			{
				competitionTimerLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D1}",
										                           remainingTime.Days,
				                           				   		   remainingTime.Hours, 
										                           remainingTime.Minutes,
										                           remainingTime.Seconds);		
			}
			else if(PVPStarted.gameObject.activeInHierarchy)
			{
				competitionTimerStartedLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D1}",
				                                           remainingTime.Days,
				                                           remainingTime.Hours, 
				                                           remainingTime.Minutes,
				                                           remainingTime.Seconds);	
			}
			else if(PVPEnded.gameObject.activeInHierarchy)
			{
				competitionTimerEndedLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D1}",
				                                           remainingTime.Days,
				                                           remainingTime.Hours, 
				                                           remainingTime.Minutes,
				                                           remainingTime.Seconds);	
			}
			else
			{
				competitionTimerUserInLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D1}",
										                           remainingTime.Days,
										                           remainingTime.Hours, 
										                           remainingTime.Minutes,
										                           remainingTime.Seconds);
			}
			
			// Subtracting whole seconds keeps any fraction, so 90.5 becomes 89.5 and the loop
			// stops after the tick that shows 0 seconds.
			remainingTime = System.TimeSpan.FromSeconds(remainingTime.TotalSeconds - 1);
			Invoke ("UpdateTimer", 1f);				
		}
		else 
		{
			// Also reached when the panel is inactive; its views then are not active in the
			// hierarchy either, so the last label is set to "Now".
			if(PVPNotJoined.gameObject.activeInHierarchy)
			{
				competitionTimerLabel.text = "Now";
			}
			else if(PVPStarted.gameObject.activeInHierarchy)
			{
				competitionTimerStartedLabel.text = "Now";
			}
			else if(PVPEnded.gameObject.activeInHierarchy)
			{
				competitionTimerEndedLabel.text = "Now";
			}
			else
			{
				competitionTimerUserInLabel.text = "Now";
			}
		}
	}

}
