/*
 * A PVP player row that fills only once it is within the table panel's view height, and LateUpdate
 * polls until it is. It shows name, points, fights and avatar, and it shows the attack button only
 * when can_attack is 1. Clicking opens the player's profile. Attacking sends a server request
 * whose handler refreshes the PVP panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_PVPPlayer : TableViewCell_General, IDownloadImage {
	
	public UITexture imageTexture;
	
	public UILabel pointsLabel;
	public UILabel totalAttacksLabel;
	public UILabel wonAttacksLabel;
	
	/// <summary>
	/// False while new data waits to be shown; set by UpdateCell or LateUpdate once the row is in
	/// view.
	/// </summary>
	private bool cellLoaded;
	
	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		// New data is loaded again, now or once the row comes into view.
		cellLoaded = false;
		if (Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y+parentTable.transform.localPosition.y) {
			cellLoaded = true;
			DoUpdateCell();
		}
	}

	void DoUpdateCell() {
		// Uses name when that key is present, otherwise nickname.
		if (cellDetails.keys.Contains("name")) {
			titleText.text = GetStringForKey(cellDetails,"name");
		} else {
			titleText.text = GetStringForKey(cellDetails,"nickname");
		}
		// Rows without a mainButton skip this. Otherwise only can_attack equal to 1 shows the
		// button.
		if (mainButton != null) {
			if (GetIntegerForKey(cellDetails,"can_attack") == 1) {
				mainButton.gameObject.SetActive(true);
			} else {
				mainButton.gameObject.SetActive(false);
			}
		}
		pointsLabel.text = GetStringForKey(cellDetails,"total_points");
		totalAttacksLabel.text = GetStringForKey(cellDetails,"total_fights");
		wonAttacksLabel.text = GetStringForKey(cellDetails,"won_fights");
		imageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails,"avatar"),this);
	}
	
	/// <summary>
	/// Polls each frame until the row is in view, then fills it once.
	/// </summary>
	void LateUpdate() {
		if (!cellLoaded) {
			if (Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y+parentTable.transform.localPosition.y) {
				cellLoaded = true;
				DoUpdateCell();
			}
		}
	}
	
	public override void CellClicked()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"user_id"),true,null,gameObject);
	}
	
	/// <summary>
	/// Sends the row's user_id as other_player_id to module MFightCompetitions with action
	/// attack_player.
	/// </summary>
	public void AttackButton() {
		Dictionary<string,string> serverRequest = new Dictionary<string, string>();
		serverRequest.Add("other_player_id",GetStringForKey(cellDetails,"user_id"));
		ServerManager.instance.DoRequest(gameObject, "MFightCompetitions", "attack_player",serverRequest);
	}
	
	/// <summary>
	/// Named after that module and action. It refreshes the owner's PVP_Competition_Panel with
	/// UpdateServerInfo(false).
	/// </summary>
	public void MFightCompetitions_attack_player(JSONObject serverData)
	{
		tableOwner.GetComponent<PVP_Competition_Panel>().UpdateServerInfo(false);
	}
	
	#region IDownloadImage implementation
	
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		imageTexture.mainTexture = tmpTexture;
	}
	
	#endregion
}
