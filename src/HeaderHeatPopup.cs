/*
 * Shows the heat recharge offer with cash and diamond prices and a countdown. UpdatePopup sets
 * labels and button states from the fields present and starts UpdateTimer, which reschedules
 * itself each second through Invoke until remainingSeconds runs out. At that point it shows
 * "RECHARGED" and disables both pay buttons. The pay buttons send refill requests to "MUserStats"
 * and close the popup, while the police button opens that panel.
 */
using UnityEngine;

public class HeaderHeatPopup : GeneralPopup
{
	[Header("HeaderHeatPopup")]

	public UILabel titleLabel;
	public UILabel timerLabel;
	
	public UILabel moneyAmountLabel;
	public UILabel diamondsAmountLabel;
	
	public UIButton payWithMoneyButton;
	public UIButton payWithDiamondsButton;
	
	/// <summary>
	/// Written by UpdatePopup and counted down by UpdateTimer, one unit per scheduled call.
	/// </summary>
	int remainingSeconds;
	
	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeHeaderHeat);
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		//Check fields
		if(data.HasField("title"))
		{
			titleLabel.text = GetStringForKey(data, "title");
		}
		
		// A missing price field leaves its label and button state as they were.
		if(data.HasField("price_cash"))
		{
			int priceCash = GetIntegerForKey(data, "price_cash");
			
			moneyAmountLabel.text = "$" + priceCash.ToString("n0");
			
			// A zero price disables the matching pay button.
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
			// At zero or below no countdown starts, so the timer label keeps its previous text.
			remainingSeconds = GetIntegerForKey(data, "regen_time");
			
			// A countdown still pending from an earlier update is cancelled, so only one chain runs.
			if(remainingSeconds > 0)
			{
				CancelInvoke("UpdateTimer");
				UpdateTimer();
			}
		}
		else
		{
			// Any countdown still scheduled is left running and replaces this text on its next
			// tick.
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
		CallServerFunction("refill_heat_cash");
	}
	
	public void RechargeWithDiamondsButtonPushed()
	{
		CallServerFunction("refill_heat_rc");
	}
	
	public void GoToPoliceButtonPushed()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypePoliceStation);
		HidePopup();
	}
	
	void UpdateTimer()
	{
		// When the popup is inactive the chain ends, because no further Invoke is scheduled.
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		
		string timerString = string.Empty;
		
		if(remainingSeconds > 0)
		{
			int ore, minute, secunde;
			
			// For example, 7260 seconds gives 2 hours and 1 minute, with a zero seconds part still
			// shown, so the label reads "2h 1m 0s".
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
