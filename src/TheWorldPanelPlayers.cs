using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The World's players list: searched with the filter's values, a page at a time; a row's attack
/// button fights that player.
/// </summary>
public class TheWorldPanelPlayers : TheWorldSubpanelBase
{
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		// Page 1 replaces the list instead of appending to it.
		currentPage = 1;
		MakeServerRequest();
		tableVerticalSlider.value = 0;
	}

	public override void MakeServerRequest()
	{
		// A copy, so "pages" is not added to the filter's own values.
		Dictionary<string, string> parameters = new Dictionary<string, string>(searchParamsDict);
		parameters["pages"] = currentPage.ToString();
		ServerManager.instance.DoRequest(gameObject, "MUsers", "list_users", parameters, string.Empty, true);
	}

	public void MUsers_list_users(JSONObject serverData)
	{
		showNext = GetStringForKey(serverData, "show_next").Equals("YES");

		// The rows report attacks to this object, so it goes to the table as their owner.
		if(currentPage == 1)
		{
			GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(GetListForKey(serverData, "list"), gameObject);
		}
		else
		{
			GetComponentInChildren<GeneralTableView>().TableView_AddCells(GetListForKey(serverData, "list"));
		}
	}

	public void AttackPlayerButtonPushed(string playerID)
	{
		SoundManager.instance.PlayFightSound();

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("player_def_id", playerID);
		parameters.Add("player_id", UserManager.instance.GetUserID().ToString());
		ServerManager.instance.DoRequest(gameObject, "MUsers", "attack_player_new", parameters);
	}

	public void MUsers_attack_player_new(JSONObject serverData)
	{
		if(!IsNullOrEmpty(GetStringForKey(serverData, "fight_status")))
		{
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeFightResults, serverData.ToString());
		}
	}
}
