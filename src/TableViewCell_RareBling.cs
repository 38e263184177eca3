/*
 * Shows a rare bling item's reward text, image and owned count, and enables trading when the
 * server allows it. The trade popup sends its OK back to ConfirmButtonClicked, which builds a
 * trade request for the table owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_RareBling : TableViewCell_General, IDownloadImage, IPopup
{
	[Header("TableViewCell_RareBling")]
	public UILabel infoTextLabel;
	public UITexture rareBlingImageTexture;
	public UILabel equippedValueLabel;
	public UIButton tradeButton;

	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		UpdateLabels();
		UpdateIcons();
		UpdateButtons();
	}

	private void UpdateLabels()
	{
		infoTextLabel.text = "You will receive " + GetStringForKey(cellDetails, "cred") + " when you aquire this item.";
		int equippedValue = 0;
		int totalAvailable = GetIntegerForKey(cellDetails, "quantity");
		// The count shows 1 if either flag equals 1 and 0 otherwise, over the "quantity" value;
		// for example, have_it 1 with quantity 5 reads "1/5".
		if(GetIntegerForKey(cellDetails, "have_it")  == 1 || GetIntegerForKey(cellDetails, "can_unequip")  == 1)
		{
			equippedValue = 1; 
		}
		equippedValueLabel.text = equippedValue.ToString("n0") + "/" + totalAvailable.ToString("n0");
	}

	private void UpdateIcons()
	{
		string imageName = GetStringForKey(cellDetails, "image");
		rareBlingImageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, false, "default");
	}

	private void UpdateButtons()
	{
		// Only a "can_trade" value of exactly 1 enables the button.
		if(GetIntegerForKey(cellDetails, "can_trade") == 1)
		{
			EnableButton(tradeButton);
		}
		else
		{
			DisableButton(tradeButton);
		}
	}

	public void TradeButtonPushed()
	{
		// The popup starts with an empty JSON object and the identifier "trade". Setting this cell
		// as popupInterface brings the result back to ConfirmButtonClicked.
		TradeType2Popup trade2Popup = (TradeType2Popup) PanelsManager.instance.ShowPopup(PopupType.PopupTypeTradeType2, new JSONObject(JSONObject.Type.OBJECT), "trade");
		trade2Popup.popupInterface = this;
		trade2Popup.SetTitleText("Bling Trade");
		trade2Popup.SetBodyText("To trade " + GetStringForKey(cellDetails, "name") + "s you must enter the value in the Ask Price field and select your trade partner. (to send as a gift just enter 0 for item value)");
		trade2Popup.SetValueTitleText("Ask Price");
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if(okClicked)
		{
			Dictionary<string, string> requestParams = new Dictionary<string, string>();
			// The dictionary indexer throws KeyNotFoundException if the popup did not supply
			// "price_requested" or "receiver_users_id".
			if(sender.identifier == "trade")
			{
				requestParams.Add("money", paramsDict["price_requested"]);
				requestParams.Add("receiver_users_id", paramsDict["receiver_users_id"]);
				requestParams.Add("bling_id", GetStringForKey(cellDetails, "id"));
				
				tableOwner.gameObject.SendMessage("DoTrade", requestParams);
			}
		}
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		// The cell has only one image, so no identifier check is needed.
		rareBlingImageTexture.mainTexture = tmpTexture;
	}

}
