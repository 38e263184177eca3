/*
 * Counts down, once a second, to the row's end date in a label, taking the remaining time from two
 * server timestamps.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableViewCell_SpecialAttributes : TableViewCell_General 
{
	private System.TimeSpan remainingTime;

	[Header("TableViewCell_SpecialAttributes")]
	public UILabel timerLabel;

	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);

		// Both times come from the server, so the device clock plays no part. DateTime.Parse
		// throws FormatException on a string it cannot read.
		System.DateTime currentServerTime = System.DateTime.Parse(GetStringForKey(cellDetails, "server_date_now"));
		System.DateTime endDate = System.DateTime.Parse(GetStringForKey(cellDetails, "end_date"));
		remainingTime = endDate - currentServerTime;

		// A countdown still pending from earlier data stops, so only one runs.
		CancelInvoke("UpdateTimer");
		UpdateTimer();
	}

	void UpdateTimer()
	{
		timerLabel.text = remainingTime.ToString();

		// The timer ticks only while the object is active and time remains; for example, 01:00:05
		// is shown, then 01:00:04 one second later. Once the object is inactive the chain of calls
		// stops until the next UpdateCell, and a negative remaining time is shown once and not
		// counted further.
		if (this.gameObject.activeInHierarchy && remainingTime.TotalSeconds > 0)
		{
			remainingTime = System.TimeSpan.FromSeconds(remainingTime.TotalSeconds - 1);
			Invoke("UpdateTimer", 1.0f);
		}
	}
}
