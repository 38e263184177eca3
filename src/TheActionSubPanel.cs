/*
 * Base for the action sub-panels. UpdateServerInfo only calls the virtual MakeServerRequest, which
 * subclasses override to load their own list. BuyAndOrEquipItems is reached by SendMessage from
 * item groups. It forwards the item id and amounts to "MUsers"/"buy_equip_item", and the reply
 * reloads the list through MakeServerRequest.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheActionSubPanel : GeneralPanel {
	
	public override void UpdateServerInfo(bool isBackBtn = false)
	{
		MakeServerRequest();
	}

	public virtual void MakeServerRequest()
	{
	}

	// buy and/or equip items
	public void BuyAndOrEquipItems(JSONObject paramsJSON)
	{		
		Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
		// The amounts arrive as JSON numbers and are read back as strings for the request
		// parameters.
		parametersDictionary.Add("equip_amount", GetStringForKey(paramsJSON, "equip_amount"));
		parametersDictionary.Add("buy_amount", GetStringForKey(paramsJSON, "buy_amount"));
		parametersDictionary.Add("item_id", GetStringForKey(paramsJSON, "item_id"));
		
		ServerManager.instance.DoRequest(gameObject, "MUsers", "buy_equip_item", parametersDictionary);
	}
	
	public void MUsers_buy_equip_item(JSONObject serverData)
	{
		MakeServerRequest();
	}
}
