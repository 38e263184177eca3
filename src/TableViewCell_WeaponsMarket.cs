using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marketplace row for one weapon listing. The listing's owner sees only a withdraw button, and
/// everyone else sees only a buy button.
/// </summary>
public class TableViewCell_WeaponsMarket : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_InventoryType1")]
	public UILabel	timerLabel;
	public UIButton	cancelButton;
	public UIButton	buyButton;
	public UITexture	weaponIconTexture;
	public UITexture	ownerAvatarTexture;
	public UITexture	itemIconTexture;
	
	private TimeSpan		remainingTime;
	
	/************************************************************************/
	/* INTERNAL FUNCTIONS													*/
	/************************************************************************/
	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		// cellDetails is assigned before the base call, so it already holds this row while the
		// base update runs.
		cellDetails = serverInfo;
		base.UpdateCell(serverInfo, tableDelegate);

		// Shows the server's time_remaining text as it arrives. This cell starts no countdown of
		// its own.
		timerLabel.text = GetStringForKey(cellDetails, "time_remaining");
		UpdateIcons();
		UpdateButtons();
	}
	
	private void DoBuyWeapon(Dictionary<string, string> serverRequest)
	{
		ServerManager.instance.DoRequest(gameObject, "MWeaponsMarketplace", "buy_item_from_market", serverRequest, string.Empty, true);
	}
	
	/// <summary>
	/// Response handler for the request sent in DoBuyWeapon. Its name is that request's module and
	/// action joined by an underscore. The reply data is ignored and the table is asked to reload.
	/// </summary>
	public void MWeaponsMarketplace_buy_item_from_market(JSONObject serverData)
	{
		// Server communication goes via events to attached TableDelegate object.
		tableOwner.SendMessage("UpdateServerInfo", false);
	}
	
	private void DoCancelOrder(Dictionary<string, string> serverRequest)
	{
		ServerManager.instance.DoRequest(gameObject, "MWeaponsMarketplace", "cancel_entry", serverRequest, string.Empty, true);
	}
	
	public void MWeaponsMarketplace_cancel_entry(JSONObject serverData)
	{
		// Server communication goes via events to attached TableDelegate object.
		tableOwner.SendMessage("UpdateServerInfo", false);
	}
	
	public void ShowItemDescription()
	{
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, cellDetails, "default");
	}
	
	private void UpdateIcons()
	{
		string imagePath;
		
		imagePath = GetStringForKey(cellDetails, "user_avatar");
		// The identifier must match a branch in ImageLoaded, or the downloaded texture is dropped.
		ownerAvatarTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, true, "owner_avatar");

		imagePath = GetStringForKey(cellDetails, "item_image");
		itemIconTexture.mainTexture = GameManager.instance.GetImage(imagePath, this, false, "item_icon");					
	}
	
	private void UpdateButtons()
	{
		// This compares text against the decimal form of the user ID. Exactly one of the two
		// buttons ends up active.
		if (GetStringForKey(cellDetails, "owner_id").Equals(UserManager.instance.GetUserID().ToString()))
		{
			cancelButton.gameObject.SetActive(true);
			buyButton.gameObject.SetActive(false);
		} 
		else
		{
			cancelButton.gameObject.SetActive(false);
			buyButton.gameObject.SetActive(true);
		}
	}
	
	/************************************************************************/
	/* AUXILIAR FUNCTIONS													*/
	/************************************************************************/
	public void CancelButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The row's own "id" is sent as market_id, both here and when buying.
		parameters.Add("market_id", GetStringForKey(cellDetails, "id"));
		DoCancelOrder(parameters);
	}
	
	public void BuyButtonPushed()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("market_id", GetStringForKey(cellDetails, "id"));
		DoBuyWeapon(parameters);
	}
	
	public void GoToProfileButtonPushed()
	{
		// When the listing is the player's own, My Profile opens instead of the other-player
		// profile.
		if (GetStringForKey(cellDetails, "owner_id").Equals(UserManager.instance.GetUserID().ToString()))
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeMyProfile);
		} else
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "owner_id"));					
		}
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
		if(identifier.Equals("owner_avatar"))
		{
			ownerAvatarTexture.mainTexture = tmpTexture;
		}
		else if(identifier.Equals("item_icon"))
		{
			itemIconTexture.mainTexture = tmpTexture;
		}
	}
	#endregion
}
