using UnityEngine;
using System;

public class SimpleWithTimerPopup : SimplePopup 
{
	public UILabel timerLabel;
	private int remainingSeconds;
	
	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeSimpleWithTimer;
	}

	public override void UpdatePopup(JSONObject info)
	{
		// Title and text come from info.link.args. After unescaping slashes, every remaining
		// backslash is stripped.
		JSONObject link = info.GetField("link");
		JSONObject args = link.GetField("args");

		
		titleLbl.GetComponent<UILabel>().text = GetStringForKey(args, "title").Replace("\\/", "/").Replace("\\", string.Empty);
		textLbl.GetComponent<UILabel>().text = GetStringForKey(args, "text").Replace("\\/", "/").Replace("\\", string.Empty);
		
		if (info.HasField("timer")) {
			JSONObject timerInfo = info.GetField("timer");
			remainingSeconds = GetIntegerForKey(timerInfo, "seconds");
			if (remainingSeconds > 0) {
				timerLabel.gameObject.SetActive(true);
				// A countdown still pending from an earlier update is cancelled, so only one chain runs.
				CancelInvoke("UpdateTimer");
				UpdateTimer();
			}
		}else {
			timerLabel.gameObject.SetActive(false);
		}
	}
	
	private void UpdateTimer()
	{
		// Stops the once-a-second Invoke chain once the popup is inactive in the hierarchy.
		if(!gameObject.activeInHierarchy)
			return;
		
		TimeSpan t = TimeSpan.FromSeconds( remainingSeconds );
		timerLabel.text = ToReadableString(t);
				
		// The label shows the count before decrementing, so the first tick displays the full
		// seconds value; the chain stops once zero has been shown.
		remainingSeconds--;
		if (remainingSeconds >= 0)
			Invoke("UpdateTimer", 1);
	}
}
