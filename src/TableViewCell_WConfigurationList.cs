/*
 * Shows one saved weapon configuration as a list row, with its attack/defence values, its in-jail
 * values and its slot use against the user's total. The use button is switched off and an active
 * marker is shown when the configuration is active. Edit opens the edit panel with the row's JSON,
 * and use sends an activation request to the table owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_WConfigurationList : TableViewCell_General
{
    [Header("TableViewCell_WConfigurationList")]
    public UILabel activeConfigurationLabel;
	public UILabel attDefValueLabel;
	public UILabel inJailAttDefValueLabel;
	public UILabel slotsValueLabel;
	public UIButton useButton;

	private string configID;
	public override void UpdateCell(JSONObject detObj,GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);

		// Kept so UseButtonPushed can send it in its request.
		configID = GetStringForKey(detObj,"config_id");

		UpdateLabels();
		UpdateButtons();
	}

	private void UpdateLabels()
	{
		string atkStr = "";
		atkStr = GetIntegerForKey(cellDetails,"attack").ToString("n0");
		
		string defStr = "";
		defStr = GetIntegerForKey(cellDetails,"defence").ToString("n0");
		
		attDefValueLabel.text = atkStr + "/" + defStr;
		
		//INJAIL
		string injailAtkStr = "";
		injailAtkStr = GetIntegerForKey(cellDetails,"jail_attack").ToString("n0");
		
		string injailDefStr = "";
		injailDefStr = GetIntegerForKey(cellDetails,"jail_defence").ToString("n0");
		
		inJailAttDefValueLabel.text = injailAtkStr + "/" + injailDefStr;
		
		// Hidden first and shown only when active is 1, so a later UpdateCell with inactive data
		// clears it.
		activeConfigurationLabel.gameObject.SetActive(false);
		
		if(GetIntegerForKey(cellDetails,"active") == 1)
		{
			activeConfigurationLabel.gameObject.SetActive(true);
		}

		// Slots this configuration uses over the user's total, for example 12/40.
		slotsValueLabel.text = GetIntegerForKey(cellDetails,"slots").ToString("n0") + "/" + UserManager.instance.slotsTotal.ToString("n0");

	}

	private void UpdateButtons()
	{
		// Enabled first, then disabled for the active configuration, so it cannot be chosen again.
		EnableButton(useButton);
		
		if(GetIntegerForKey(cellDetails,"active") == 1)
		{
			DisableButton(useButton);
		}
	}

	public void EditButtonPushed () 
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeWeaponsConfigurationEdit,cellDetails.ToString());
	}

	public void UseButtonPushed()//a configuration was actived??
	{
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		serverRequestDict.Add("config_id",configID);
		serverRequestDict.Add("active","1");
                        
		// The table owner receives config_id and active "1" by message name and decides what to do
		// with them.
		tableOwner.SendMessage("UseButtonPushed",serverRequestDict);
	}
}
