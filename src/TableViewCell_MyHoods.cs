/*
 * Shows one owned hood: a title built as island / name [x/y], the cash bonus as whole currency,
 * the time to bonus and the resistance. AbandonPressed opens a confirm popup tagged abandon_hood
 * with this cell as its handler. On OK, DoAbandonHood sends the request, and its response calls
 * UpdateServerInfo on myHoodsPanel.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableViewCell_MyHoods : TableViewCell_General, IPopup
{
	public MyHoodsPanel myHoodsPanel;

	public UILabel bonusLbl;

	public UILabel timeTillBonusLbl;

	public UILabel resistanceLbl;

	private void Start()
	{
	}

	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		titleText.text = GetStringForKey(detObj, "island_name") + " / " + GetStringForKey(detObj, "name") + " [" + GetStringForKey(detObj, "loc_x") + "/" + GetStringForKey(detObj, "loc_y") + "]";
		bonusLbl.text = Translate("Bonus: ") + GetIntegerForKey(detObj, "cash_bonus").ToString("C0");
		timeTillBonusLbl.text = Translate("Time to bonus: ") + GetStringForKey(detObj, "time_till_bonus");
		resistanceLbl.text = Translate("Resistance left: ") + GetStringForKey(detObj, "resistance");
	}

	private void DoAbandonHood()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// The server field is hoods_id, filled from the row's hood_id.
		dictionary.Add("hoods_id", GetStringForKey(cellDetails, "hood_id"));
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "abandon_hood", dictionary, string.Empty);
	}

	public void MWarsHoodsBlocks_abandon_hood(JSONObject serverData)
	{
		myHoodsPanel.UpdateServerInfo(false);
	}

	public void AttacksLogPressed()
	{
		JSONObject logFilter = new JSONObject();
		// The attack log opens filtered to this hood's hood_id, the same panel the block rows open
		// with block_id.
		logFilter.AddField("hood_id", GetStringForKey(cellDetails, "hood_id"));
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeCartelWarsAttacksLog, null, true, logFilter);
	}

	public void AbandonPressed()
	{
		ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, Translate("Are you sure you want to abandon the hood?"), "abandon_hood", Translate("Abandon"), Translate("NO"));
		confirmPopup.popupInterface = this;
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		// Only an OK on the abandon_hood popup abandons the hood; other identifiers are ignored.
		if (okClicked && sender.identifier == "abandon_hood")
		{
			DoAbandonHood();
		}
	}
}
