using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row for an incoming trade of either an item or a commodity. Accept and refuse both go through
/// the trades_finally request.
/// </summary>
public class TableViewCell_TradesPendingReceived : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TradesPendingReceived")]
	public UILabel	itemNameLabel;
	public UILabel	timerLabel;
	public UILabel	quantityValueLabel;
	public UILabel	totalPriceValueLabel;
	public UITexture	itemIconTexture;
	public UITexture playerAvatarTexture;
	
	private TimeSpan		remainingTime;
	private String itemID;
	private String otherPlayerID;
	private bool isCommodity;
	
	/************************************************************************/
	/* INTERNAL FUNCTIONS													*/
	/************************************************************************/	
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		
		DateTime sendTime = DateTime.Parse(GetStringForKey(cellDetails, "sent_date"));
		DateTime expireTime = DateTime.Parse(GetStringForKey(cellDetails, "expiry_date"));
		remainingTime = TimeSpan.FromSeconds(GetIntegerForKey(cellDetails, "time_remaining"));

		// A countdown still pending from an earlier fill of this row is cancelled so only one runs.
		CancelInvoke("UpdateTimer");
		UpdateTimer();
		// UpdateLabels must run before UpdateIcons, because it sets isCommodity, which UpdateIcons
		// reads to pick the image source.
		UpdateLabels();
		UpdateIcons();
	}
	
	private void DoCancelTrade(Dictionary<string, string> serverRequest)
	{
        // This is the same action as DoAcceptTrade. The "accepted" parameter decides the outcome.
        ServerManager.instance.DoRequest(gameObject, "MUsers", "trades_finally", serverRequest, string.Empty, true);		
	}

	private void DoAcceptTrade(Dictionary<string, string> serverRequest)
	{
        ServerManager.instance.DoRequest(gameObject, "MUsers", "trades_finally", serverRequest, string.Empty, true);		
	}
	
	/// <summary>
	/// One handler serves both accept and refuse.
	/// </summary>
	public void MUsers_trades_finally(JSONObject serverData)
	{
		tableOwner.SendMessage("UpdateServerInfo", false);
	}
	
	private void UpdateLabels()
	{
		Int32	priceRequested = GetIntegerForKey(cellDetails, "price_requested");
		
		int itemQuantity = 0;
		
		// Labels
		if(IsNullOrEmpty(GetStringForKey(cellDetails, "items_id")) == false)
		{
			isCommodity = false;
			
			itemID = GetStringForKey(cellDetails, "items_id");
			itemQuantity = GetIntegerForKey(cellDetails, "items_no");
	
			itemNameLabel.text = GetStringForKey(cellDetails, "item_name");
			
		} else if(IsNullOrEmpty(GetStringForKey(cellDetails, "commodities_id")) == false)
		{
			isCommodity = true;
			
			itemID = GetStringForKey(cellDetails, "commodities_id");
			itemQuantity = GetIntegerForKey(cellDetails, "commodities_no");
			
			// We need to get the name of the commodity
			JSONObject commodityInfo = GameManager.instance.GetCommodity(Convert.ToInt32(itemID));
			itemNameLabel.text = GetStringForKey(commodityInfo, "name");

		}
		
		quantityValueLabel.text = itemQuantity.ToString("n0");
		// Quantity times unit price, with the current culture's group separators, so 1,500 × 20
		// shows as "$30,000". The product is taken in long, so one past 2,147,483,647 does not
		// wrap.
		totalPriceValueLabel.text = "$" + ((long)(itemQuantity)*priceRequested).ToString("n0");
		
	}
	
	private void UpdateIcons()
	{
		// Item image
		string imagePath;

		if(isCommodity == false)
		{
			// Image of the item
			imagePath = GetStringForKey(cellDetails, "item_image");
			itemIconTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, false, "item_icon");
			
		}else
		{
			// Image of the commodity
			JSONObject commodityInfo = GameManager.instance.GetCommodity(GetIntegerForKey(cellDetails, "commodities_id"));
			imagePath = GetStringForKey(commodityInfo, "image");
			itemIconTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, false, "item_icon");
			
		}
		
		imagePath = GetStringForKey(cellDetails, "avatar");
		playerAvatarTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, true, "owner_avatar");
	}

	/************************************************************************/
	/* AUXILIAR FUNCTIONS													*/
	/************************************************************************/	
	public void GoToProfileButtonPushed()
	{
		if (GetStringForKey(cellDetails, "sender_users_id").Equals(UserManager.instance.GetUserID().ToString()) == false)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "sender_users_id"));
		}
	}	
	
	public void CancelButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("users_trades_id", GetStringForKey(cellDetails, "id"));
		// "0" refuses the trade, and AcceptButtonPushed sends "1" to accept it.
		parameters.Add("accepted", "0");
		DoCancelTrade(parameters);
	}
	
	public void AcceptButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("users_trades_id", GetStringForKey(cellDetails, "id"));
		parameters.Add("accepted", "1");
		DoAcceptTrade(parameters);
	}

	void UpdateTimer()
	{
		timerLabel.text = remainingTime.ToString();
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
