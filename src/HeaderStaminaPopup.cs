/*
 * Shows the stamina refill offer, which is payable only in diamonds, with a countdown to
 * regeneration. UpdatePopup sets the price and button state and starts UpdateTimer, which
 * reschedules itself every second with Invoke. When remainingSeconds reaches zero it shows
 * "RECHARGED" and disables the pay button. Paying sends "refill_stamina" to "MUserStats" and
 * closes the popup.
 */
using UnityEngine;

public class HeaderStaminaPopup : GeneralPopup
{
	[Header("HeaderStaminaPopup")]

	public UILabel titleLabel;
	public UILabel timerLabel;
	
	public UILabel diamondsAmountLabel;
	public UIButton payWithDiamondsButton;

	/// <summary>
	/// Current countdown value, read and decremented by each UpdateTimer call.
	/// </summary>
	int remainingSeconds;
	
	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeHeaderStamina);
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		//Check fields
		if(data.HasField("title"))
		{
			titleLabel.text = GetStringForKey(data, "title");
		}
		
		// A missing "price_diamonds" keeps the previous price text and button state.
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
			
			// Values of zero or below leave the label and button state from the previous display. A
			// countdown still pending from an earlier update is cancelled, so only one chain runs.
			if(remainingSeconds > 0)
			{
				CancelInvoke("UpdateTimer");
				UpdateTimer();
			}
		}
		else
		{
			// A countdown already scheduled keeps running and overwrites this text on its next
			// tick.
			timerLabel.text = "00m 00s -> Error";
		}
	}
	
	void CallServerFunction(string fName)
	{
		ServerManager.instance.DoRequest(gameObject, "MUserStats", fName);
		HidePopup();
	}
		
	public void RechargeWithDiamondsButtonPushed()
	{
		CallServerFunction("refill_stamina");
	}
	
	void UpdateTimer()
	{
		// A hidden popup ends the chain, so the countdown resumes only after a new UpdatePopup.
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		
		string timerString = string.Empty;
		
		if(remainingSeconds > 0)
		{
			int ore, minute, secunde;
			
			// For example, 59 seconds gives no hours and no minutes, so only "59s" is shown.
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
			
			DisableButton(payWithDiamondsButton);
		}
	}
}
