/*
 * Shows one owned block: a title built as island / name [x/y] loc, the cash bonus as whole
 * currency, the time to bonus and the resistance. Abandoning runs in order. AbandonPressed opens a
 * confirm popup tagged abandon_block with this cell as its handler. ConfirmButtonClicked sends the
 * request on OK, and the response handler calls UpdateServerInfo on the owning panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableViewCell_MyBlocks : TableViewCell_General, IPopup
{
	public MyBlocksPanel myBlocksPanel;

	public UILabel bonusLbl;

	public UILabel timeTillBonusLbl;

	public UILabel resistanceLbl;

	private void Start()
	{
	}

	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		titleText.text = GetStringForKey(detObj, "island_name") + " / " + GetStringForKey(detObj, "name") + " [" + GetStringForKey(detObj, "loc_x") + "/" + GetStringForKey(detObj, "loc_y") + "] " + GetStringForKey(detObj, "loc");
		bonusLbl.text = Translate("Bonus: ") + GetIntegerForKey(detObj, "cash_bonus").ToString("C0");
		timeTillBonusLbl.text = Translate("Time to bonus: ") + GetStringForKey(detObj, "time_till_bonus");
		resistanceLbl.text = Translate("Resistance left: ") + GetStringForKey(detObj, "resistance");
	}

	private void DoAbandonBlock()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// The server field is blocks_id, filled from the row's block_id.
		dictionary.Add("blocks_id", GetStringForKey(cellDetails, "block_id"));
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "abandon_block", dictionary, string.Empty);
	}

	/// <summary>
	/// Response to the abandon request; its name joins the module and action strings given to
	/// DoRequest.
	/// </summary>
	public void MWarsHoodsBlocks_abandon_block(JSONObject serverData)
	{
		myBlocksPanel.UpdateServerInfo(false);
	}

	public void AttacksLogPressed()
	{
		JSONObject logFilter = new JSONObject();
		logFilter.AddField("block_id", GetStringForKey(cellDetails, "block_id"));
		// The attack log opens filtered to this block's block_id.
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCartelWarsAttacksLog, null, true, logFilter);
	}

	public void AbandonPressed()
	{
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, Translate("Are you sure you want to abandon the block?"), "abandon_block", Translate("Abandon"), Translate("NO"));
		confirmPopup.popupInterface = this;
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		if (okClicked && sender.identifier == "abandon_block")
		{
			DoAbandonBlock();
		}
	}
}
