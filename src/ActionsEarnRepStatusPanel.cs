using UnityEngine;

/// <summary>
/// The player's reputation status shown above the reputation actions: rank, points and the points of the next rank.
/// </summary>
public class ActionsEarnRepStatusPanel : GeneralScript {

	public UILabel rankNameLabel;
	public UILabel repPointsLabel;

	public void UpdateDataAndUI(JSONObject repDetails)
	{
		rankNameLabel.text = GetStringForKey(repDetails, "rank_name");
		repPointsLabel.text = GetIntegerForKey(repDetails, "rep_points").ToString("n0") + " / " + GetIntegerForKey(repDetails, "next_level_rank_points").ToString("n0");
	}
}
