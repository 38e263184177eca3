/*
 * Shows the health recharge offer with prices in cash and diamonds and a countdown to
 * regeneration. UpdatePopup sets labels and button states from whichever fields are present, then
 * starts UpdateTimer. UpdateTimer reschedules itself every second with Invoke and lowers
 * remainingSeconds until it reaches zero, then shows "RECHARGED" and disables both pay buttons.
 * The pay buttons send refill requests to "MUserStats" and close the popup, while the hospital
 * button opens that panel instead.
 */
using UnityEngine;

public class HeaderHealthPopup : GeneralPopup
{
	[Header("HeaderHealthPopup")]

	public UILabel titleLabel;
	public UILabel timerLabel;
	
	public UILabel moneyAmountLabel;
	public UILabel diamondsAmountLabel;
	
	public UIButton payWithMoneyButton;
	public UIButton payWithDiamondsButton;

	/// <summary>
	/// Shared between UpdatePopup and the self-rescheduling UpdateTimer; each tick shows the
	/// current value and then lowers it by one.
	/// </summary>
	int remainingSeconds;

	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeHeaderHealth);
	}

	public override void UpdatePopup(JSONObject data)
	{
		//Check fields
		if(data.HasField("title"))
		{
			titleLabel.text = GetStringForKey(data, "title");
		}

		// A missing price field leaves its label and button as they were from the previous
		// display.
		if(data.HasField("price_cash"))
		{
			int priceCash = GetIntegerForKey(data, "price_cash");

			moneyAmountLabel.text = "$" + priceCash.ToString("n0");

			// A price of zero or below disables that payment option.
			if(priceCash > 0)
			{
				EnableButton(payWithMoneyButton);
			}
			else
			{
				DisableButton(payWithMoneyButton);
			}
		}

		if(data.HasField("price_diamonds"))
		{
			int priceDiamonds = GetIntegerForKey(data, "price_diamonds");

			diamondsAmountLabel.text = priceDiamonds.ToString("n0");

			if(priceDiamonds > 0)
			{
				EnableButton(payWithDiamondsButton);
			}
			else
			{
				DisableButton(payWithDiamondsButton);
			}
		}

		if(data.HasField("regen_time"))
		{
			remainingSeconds = GetIntegerForKey(data, "regen_time");

			// At zero or below the timer is not started, so the label keeps its previous text. A
			// countdown still pending from an earlier update is cancelled, so only one chain runs.
			if(remainingSeconds > 0)
			{
				CancelInvoke("UpdateTimer");
				UpdateTimer();
			}
		}
		else
		{
			// The error text is written, but a countdown already scheduled is not cancelled and
			// overwrites it on its next tick.
			timerLabel.text = "00m 00s -> Error";
		}
	}

	void CallServerFunction(string fName)
	{
		ServerManager.instance.DoRequest(gameObject, "MUserStats", fName);
		HidePopup();
	}

	public void RechargeWithMoneyButtonPushed()
	{
		CallServerFunction("refill_health_cash");
	}
	
	public void RechargeWithDiamondsButtonPushed()
	{
		CallServerFunction("refill_health_rc");
	}
	
	public void GoToHospitalButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeHospital);
		HidePopup();
	}

	void UpdateTimer()
	{
		// Once the popup is hidden the chain stops without scheduling another call, so only a new
		// UpdatePopup restarts it.
		if(!gameObject.activeInHierarchy)
		{
			return;
		}

		string timerString = string.Empty;

		if(remainingSeconds > 0)
		{
			GeneralScript.Log("Health timer: " + remainingSeconds.ToString());

			int ore, minute, secunde;

			// For example, 3725 seconds gives 1 hour, leaving 125 seconds, which gives 2 minutes
			// and 5 seconds, so the label reads "1h 2m 5s". Zero parts are omitted, so 45 reads
			// "45s".
			ore = remainingSeconds/3600;

			if(ore > 0)
			{
				timerString = ore.ToString("n0") + "h ";
			}

			int restSecunde = remainingSeconds - (ore*3600);

			minute = restSecunde/60;

			if(minute > 0)
			{
				timerString = timerString + minute.ToString() + "m ";
			}

			secunde = restSecunde - (minute*60);

			timerString = timerString + secunde.ToString() + "s";
			
			timerLabel.text = timerString;
			
			remainingSeconds--;

			Invoke("UpdateTimer", 1.0f);
		}
		else
		{
			timerLabel.text = "RECHARGED";

			DisableButton(payWithMoneyButton);
			DisableButton(payWithDiamondsButton);
		}
	}
}
