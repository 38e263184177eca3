using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row for an outgoing premium-currency trade, which the sender can only cancel.
/// </summary>
public class TableViewCell_TPBlingSent : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TPBlingSent")]
	public UILabel	timerLabel;
	public UITexture	itemIconTexture;
	public UITexture playerAvatarTexture;
	
	private TimeSpan		remainingTime;
	private String otherPlayerID;
	
	/************************************************************************/
	/* INTERNAL FUNCTIONS													*/
	/************************************************************************/	
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		
		DateTime sendTime = DateTime.Parse(GetStringForKey(cellDetails, "added"));
		DateTime expireTime = DateTime.Parse(GetStringForKey(cellDetails, "expire_date"));		
		// TimeSpan.ToString gives hh:mm:ss under a day and d.hh:mm:ss beyond it, so 90000 seconds
		// shows as 1.01:00:00.
		remainingTime = TimeSpan.FromSeconds(GetIntegerForKey(cellDetails, "time_remaining"));

		// A countdown still pending from an earlier fill of this row is cancelled so only one runs.
		CancelInvoke("UpdateTimer");
		UpdateTimer();
		UpdateLabels();
		UpdateIcons();
	}
	
	private void DoCancelTrade(Dictionary<string, string> serverRequest)
	{
        ServerManager.instance.DoRequest(gameObject, "MBling", "cancel_trade", serverRequest, string.Empty, true);		
	}

	/// <summary>
	/// Response to cancel_trade. The reply is ignored and the table is asked to reload.
	/// </summary>
	public void MBling_cancel_trade(JSONObject serverData)
	{
		tableOwner.SendMessage("UpdateServerInfo", false);
	}
	
	private void UpdateLabels()
	{
	}
	
	private void UpdateIcons()
	{
		string imagePath;
		
		imagePath = GetStringForKey(cellDetails, "image");
		itemIconTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, false, "item_icon");
		
		imagePath = GetStringForKey(cellDetails, "avatar");
		// The identifier must match a case in ImageLoaded, or the texture is dropped.
		playerAvatarTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, true, "owner_avatar");
	}

	/************************************************************************/
	/* AUXILIAR FUNCTIONS													*/
	/************************************************************************/	
	public void GoToProfileButtonPushed()
	{
		// Opens the receiver's profile. Nothing opens if the receiver is the current player.
		if (GetStringForKey(cellDetails, "receiver_users_id").Equals(UserManager.instance.GetUserID().ToString()) == false)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "receiver_users_id"));
		}
	}	
	
	public void CancelButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("trade_id", GetStringForKey(cellDetails, "trade_id"));
		DoCancelTrade(parameters);
	}

	void UpdateTimer()
	{
		timerLabel.text = remainingTime.ToString();
		// Counts down once per second until zero, or until the row leaves the active hierarchy.
		if((gameObject.activeInHierarchy) && (remainingTime.TotalSeconds > 0))
		{
			remainingTime = TimeSpan.FromSeconds(remainingTime.TotalSeconds - 1);
			Invoke("UpdateTimer", 1);
		}
	}
	
	#region IDownloadImage implementation
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		switch(identifier)
		{
			case "item_icon":
				itemIconTexture.mainTexture = tmpTexture;
				break;
			case "owner_avatar":
				playerAvatarTexture.mainTexture = tmpTexture;
				break;
		}
	}
	#endregion
}
