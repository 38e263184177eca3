using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A player's accolades (weekly top titles won), from the "accolades" list of a profile or a world-list row:
/// each {title, count}, e.g. "Top Earner x2".
/// </summary>
public class AccoladesPanel : GeneralScript {

	public UILabel accoladesLabel;

	public void UpdateAccolades(JSONObject playerInfo)
	{
		List<string> won = new List<string>();
		foreach (JSONObject accolade in GetListForKey(playerInfo, "accolades"))
			won.Add(GetStringForKey(accolade, "title") + " x" + GetStringForKey(accolade, "count"));
		accoladesLabel.text = won.Count > 0 ? string.Join(", ", won.ToArray()) : "No accolades yet";
	}
}
