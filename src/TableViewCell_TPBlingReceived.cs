using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row for an incoming premium-currency trade, which the player can accept or refuse.
/// </summary>
public class TableViewCell_TPBlingReceived : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TPBlingReceived")]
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
		// time_remaining is taken as whole seconds, so 90 gives a label of 00:01:30.
		remainingTime = TimeSpan.FromSeconds(GetIntegerForKey(cellDetails, "time_remaining"));

		// A countdown still pending from an earlier fill of this row is cancelled so only one runs.
		CancelInvoke("UpdateTimer");
		UpdateTimer();
		UpdateLabels();
		UpdateIcons();
	}
	
	private void DoCancelTrade(Dictionary<string, string> serverRequest)
	{
        ServerManager.instance.DoRequest(gameObject, "MBling", "refuse_trade", serverRequest, string.Empty, true);		
	}

	/// <summary>
	/// Response to refuse_trade. Like the accept handler, it ignores the reply and only asks the
	/// table to reload.
	/// </summary>
	public void MBling_refuse_trade(JSONObject serverData)
	{
		tableOwner.SendMessage("UpdateServerInfo", false);
	}
	
	private void DoAcceptTrade(Dictionary<string, string> serverRequest)
	{
        ServerManager.instance.DoRequest(gameObject, "MBling", "accept_trade", serverRequest, string.Empty, true);		
	}

	public void MBling_accept_trade(JSONObject serverData)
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
		playerAvatarTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, true, "owner_avatar");
	}

	/************************************************************************/
	/* AUXILIAR FUNCTIONS													*/
	/************************************************************************/	
	public void GoToProfileButtonPushed()
	{
		// No profile opens when the sender is the current player.
		if (GetStringForKey(cellDetails, "sender_users_id").Equals(UserManager.instance.GetUserID().ToString()) == false)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "sender_users_id"));
		}
	}	
	
	public void CancelButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Refuse and accept send the same trade_id. Only the action name differs.
		parameters.Add("trade_id", GetStringForKey(cellDetails, "trade_id"));
		DoCancelTrade(parameters);
	}
	
	public void AcceptButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("trade_id", GetStringForKey(cellDetails, "trade_id"));
		DoAcceptTrade(parameters);
	}

	void UpdateTimer()
	{
		// The label is written before the decrement, so 90 seconds shows 00:01:30 first and
		// 00:01:29 one second later.
		timerLabel.text = remainingTime.ToString();
		// Stops at zero or once the row is inactive in the hierarchy. It starts again only when
		// UpdateCell runs.
		if((gameObject.activeInHierarchy) && (remainingTime.TotalSeconds > 0))
		{
			remainingTime = TimeSpan.FromSeconds(remainingTime.TotalSeconds - 1);
			Invoke("UpdateTimer", 1);
		}
	}
	
	#region IDownloadImage implementation
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		// Unknown identifiers are ignored. "owner_avatar" here labels the other player's avatar.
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
