/*
 * Shows a fight's outcome from a JSON string as one of four layouts (won, lost, dead or message),
 * each with its own background and container. UpdatePopup parses the string into
 * popupReceivedData. SetThePopupType maps "fight_status" onto fightResultStatus, then
 * ShowTheProperContainerWithValues hides everything, turns on the matching pair and fills its
 * labels from the "params" object. The two steps share state through those fields and must run in
 * that order.
 */
using UnityEngine;

public class FightResultPopup : GeneralPopup 
{
	[Header("FightResultPopup")]

	public GameObject wonBackgroundSprite;
	public GameObject lostBackgroundSprite;
	public GameObject deadBackgroundSprite;
	public GameObject messageBackgroundSprite;
	
	[Header("Containers")]

	public GameObject wonLostObjectsWidget;
	public GameObject deadObjectsWidget;
	public GameObject messageObjectsWidget;

	[Header("Dead Container objects")]

	public UILabel deadMoneyLabel;
	public UILabel deadDmgReceivedLabel;
	public UILabel deadDmgInflictedLabel;
	public UILabel deadBaselineLabel;
	public UILabel deadConditionalLabel;
	public UILabel deadBonusLabel;

	[Header("Won/Lost Container objects")]

	public UILabel wonLostMoneyLabel;
	public UILabel wonLostDmgReceivedLabel;
	public UILabel wonLostDmgInflictedLabel;
	public UILabel wonLostBaselineLabel;
	public UILabel wonLostConditionalLabel;
	public UILabel wonLostBonusLabel;

	/// <summary>
	/// An unknown or missing "fight_status" leaves this at its earlier value (the enum's zero value
	/// before any assignment), so that layout is shown again.
	/// </summary>
	FightResultStatus fightResultStatus;
	
	public override PopupType GetPopupType()
	{
		return (PopupType.PopupTypeFightResults);
	}

	public override void UpdatePopup(string dataString)
	{
		// An empty string yields an empty JSON object rather than null, so the later key reads run
		// against an object with no fields.
		if(!IsNullOrEmpty(dataString))
			popupReceivedData = new JSONObject(dataString);
		else
			popupReceivedData = new JSONObject(JSONObject.Type.OBJECT);


		SetThePopupType();
		ShowTheProperContainerWithValues();
	}

	void SetThePopupType()
	{
		switch(GetStringForKey(popupReceivedData, "fight_status"))
		{
			case "dead":
				fightResultStatus = FightResultStatus.FightResultStatusDead;
				break;

			case "win":
				fightResultStatus = FightResultStatus.FightResultStatusWon;
				break;
				
			case "lost":
				fightResultStatus = FightResultStatus.FightResultStatusLost;
				break;
		}
	}

	void ShowTheProperContainerWithValues()
	{
		// Every background and container is switched off first, so a reused popup ends up with
		// only the chosen layout visible.
		wonBackgroundSprite.SetActive(false);
		lostBackgroundSprite.SetActive(false);
		deadBackgroundSprite.SetActive(false);
		messageBackgroundSprite.SetActive(false);
		
		wonLostObjectsWidget.SetActive(false);
		deadObjectsWidget.SetActive(false);
		messageObjectsWidget.SetActive(false);

		// The colour is reset to red each time and only the won case sets green, so a loss shown
		// after a win is red again.
		wonLostMoneyLabel.color = Color.red;

		switch(fightResultStatus)
		{
			case FightResultStatus.FightResultStatusDead:
				deadBackgroundSprite.SetActive(true);
				deadObjectsWidget.SetActive(true);

				UpdateDeadContainerValues();
				break;

			case FightResultStatus.FightResultStatusLost:
				lostBackgroundSprite.SetActive(true);
				wonLostObjectsWidget.SetActive(true);

				UpdateWonLostContainerValues();
				break;

			case FightResultStatus.FightResultStatusWon:
				wonBackgroundSprite.SetActive(true);
				wonLostObjectsWidget.SetActive(true);
				wonLostMoneyLabel.color = Color.green;

				UpdateWonLostContainerValues();
				break;

			// This case only shows its widgets; no labels are filled for it.
			case FightResultStatus.FightResultStatusMessage:
				messageBackgroundSprite.SetActive(true);
				messageObjectsWidget.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Cash is formatted with "n0" group separators; for example, 1234567 becomes "$1,234,567" in a
	/// culture that uses commas. The damage fields are copied as strings.
	/// </summary>
	void UpdateWonLostContainerValues()
	{
		JSONObject resultParams = popupReceivedData["params"];

		wonLostMoneyLabel.text = "$" + GetIntegerForKey(resultParams, "cash").ToString("n0");
		wonLostDmgReceivedLabel.text = GetStringForKey(resultParams, "dmg_taken");
		wonLostDmgInflictedLabel.text = GetStringForKey(resultParams, "dmg_done");
		wonLostBaselineLabel.text = GetStringForKey(resultParams, "base_dmg");
		wonLostConditionalLabel.text = GetStringForKey(resultParams, "cond_dmg");
		wonLostBonusLabel.text = GetStringForKey(resultParams, "bonus_dmg");
	}

	/// <summary>
	/// Reads the same "params" keys as the won/lost version but writes the dead container's labels.
	/// </summary>
	void UpdateDeadContainerValues()
	{
		JSONObject resultParams = popupReceivedData["params"];
		
		deadMoneyLabel.text = "$" + GetIntegerForKey(resultParams, "cash").ToString("n0");
		deadDmgReceivedLabel.text = GetStringForKey(resultParams, "dmg_taken");
		deadDmgInflictedLabel.text = GetStringForKey(resultParams, "dmg_done");
		deadBaselineLabel.text = GetStringForKey(resultParams, "base_dmg");
		deadConditionalLabel.text = GetStringForKey(resultParams, "cond_dmg");
		deadBonusLabel.text = GetStringForKey(resultParams, "bonus_dmg");
	}

	void UpdateMessageContainerValues()
	{

	}
}
