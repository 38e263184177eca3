using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row for an outgoing item or commodity trade. The sender can only withdraw it, through
/// trades_finally with accepted set to 0.
/// </summary>
public class TableViewCell_TradesPendingSent : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TradesPendingSent")]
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
		// reads.
		UpdateLabels();
		UpdateIcons();
	}
	
	private void DoCancelTrade(Dictionary<string, string> serverRequest)
	{
        ServerManager.instance.DoRequest(gameObject, "MUsers", "trades_finally", serverRequest, string.Empty, true);		
	}
	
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
		// For example, 3 × 250 shows as "$750". The product is taken in long, so one past
		// 2,147,483,647 does not wrap.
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
	public void CancelButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("users_trades_id", GetStringForKey(cellDetails, "id"));
		// "0" marks the trade as not accepted, which withdraws it.
		parameters.Add("accepted", "0");
		DoCancelTrade(parameters);
	}
	
	public void GoToProfileButtonPushed()
	{
		// Opens the receiver's profile, and nothing opens if the receiver is the current player.
		if (GetStringForKey(cellDetails, "receiver_users_id").Equals(UserManager.instance.GetUserID().ToString()) == false)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "receiver_users_id"));
		}
	}
	
	void UpdateTimer()
	{
		timerLabel.text = remainingTime.ToString();
		// Counts down once per second until zero, or until the row leaves the active hierarchy. It
		// restarts only from UpdateCell.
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
