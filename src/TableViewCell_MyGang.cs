/*
 * Shows one troop type with its stats and prices, plus two sliders that together pick how many to
 * hire. Slider 1 moves in steps of 1 up to 100, and slider 2 in steps of 10 up to 1000. Each
 * slider or button change recomputes the cost label from the combined count: cash is priced by
 * tier, diamonds at a flat rate per troop. Hiring shows a confirm popup, and on OK the slider
 * total goes to the server; the response calls UpdateServerInfo on the owning panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableViewCell_MyGang : TableViewCell_General, IDownloadImage, IPopup
{
	public MyGang myGangPanel;

	public MapPanel mapPanel;

	public UITexture imageTexture;

	public UILabel attackLbl;

	public UILabel defencelbl;

	public UILabel spyLbl;

	public UILabel priceLbl;

	public UISlider mainSlider1;

	public UISlider mainSlider2;

	public UILabel costLabel;

	/// <summary>
	/// Current hire counts of the two sliders. Their sum is the amount bought, so at most 1100.
	/// </summary>
	private int sliderValue1;

	private int sliderValue2;

	private int incrementValue1 = 1;

	private int incrementValue2 = 10;

	private int maxValue1 = 100;

	private int maxValue2 = 1000;

	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		titleText.text = GetStringForKey(cellDetails, "name") + ": " + GetStringForKey(cellDetails, "amount") + " troops";
		subTitleText.text = GetStringForKey(cellDetails, "description");
		cellID = GetStringForKey(cellDetails, "id");
		imageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails, "image"), this, false);
		attackLbl.text = GetStringForKey(cellDetails, "attack");
		defencelbl.text = GetStringForKey(cellDetails, "defence");
		spyLbl.text = GetStringForKey(cellDetails, "spy");
		priceLbl.text = GetIntegerForKey(cellDetails, "basic_price").ToString("C0") + " / " + GetStringForKey(cellDetails, "cp_price") + " Diamonds";
		// Both counts reset to zero for the new row, and the sliders are moved to match.
		sliderValue1 = 0;
		UpdateSlider1();
		sliderValue2 = 0;
		UpdateSlider2();
	}

	public void CellClicked()
	{
		parentTable.gameObject.SendMessage("CellClicked", this);
	}

	/// <summary>
	/// Cash price under tiered pricing: troop number n, counted from zero, costs basicPrice times
	/// (n / range + 1). Each call fills what is left of the current tier and recurses on the rest.
	/// Example with basicPrice 50, range 100, 150 owned and 100 to buy: tier 1 takes 50 troops at 2
	/// × 50 = 5000, tier 2 takes 50 at 3 × 50 = 7500, for a total of 12500.
	/// </summary>
	private double totalPriceHoodlums(int basicPrice, int startNO, int hoodlumsBuy, int range, double total_price)
	{
		if (hoodlumsBuy == 0)
		{
			return total_price;
		}
		// startNO / range is already integer division, so tier counts the completed tiers; every
		// call site passes a range of 100.
		int tier = Mathf.FloorToInt(startNO / range);
		int leftInTier = range * (tier + 1) - startNO;
		if (hoodlumsBuy <= leftInTier)
		{
			leftInTier = hoodlumsBuy;
		}
		double totalWithTier = total_price + (tier + 1) * basicPrice * leftInTier;
		hoodlumsBuy -= leftInTier;
		startNO += leftInTier;
		return totalPriceHoodlums(basicPrice, startNO, hoodlumsBuy, range, totalWithTier);
	}

	public void BuyHooslumsPressed()
	{
		if (sliderValue1 > 0 || sliderValue2 > 0)
		{
			double totalPrice = totalPriceHoodlums(GetIntegerForKey(cellDetails, "basic_price"), GetIntegerForKey(cellDetails, "amount"), sliderValue1 + sliderValue2, 100, 0.0);
			int hireAmount = sliderValue1 + sliderValue2;
			// The diamond cost is flat: the count times cp_price, rounded up, so 15 troops at 1.5
			// cost 23.
			ConfirmPopup confirmPopup = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, Translate("Are you sure you want to hire ") + hireAmount + " " + Translate(GetStringForKey(cellDetails, "name")) + Translate(" for ") + totalPrice.ToString("C0") + " / " + Mathf.CeilToInt((sliderValue1 + sliderValue2) * GetFloatForKey(cellDetails, "cp_price")) + Translate(" Diamonds"));
			confirmPopup.popupInterface = this;
		}
	}

	public void DoBuyHoodlums()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("hoodlums_id", cellID);
		dictionary.Add("amount", (sliderValue1 + sliderValue2).ToString());
		ServerManager.instance.DoRequest(gameObject, "MWarsHoodlums", "buy_hoodlums", dictionary, string.Empty);
	}

	public void MWarsHoodlums_buy_hoodlums(JSONObject serverData)
	{
		myGangPanel.UpdateServerInfo(false);
	}

	private void UpdateCostLabel()
	{
		double totalPrice = totalPriceHoodlums(GetIntegerForKey(cellDetails, "basic_price"), GetIntegerForKey(cellDetails, "amount"), sliderValue1 + sliderValue2, 100, 0.0);
		costLabel.text = sliderValue1 + sliderValue2 + " " + Translate(GetStringForKey(cellDetails, "name")) + ": " + totalPrice.ToString("C0") + " / " + Mathf.CeilToInt((sliderValue1 + sliderValue2) * GetFloatForKey(cellDetails, "cp_price")) + Translate(" Diamonds");
	}

	private void UpdateSlider1()
	{
		mainSlider1.Set((float)sliderValue1 / (float)maxValue1);
	}

	public void SliderMoved1(float value)
	{
		sliderValue1 = (int)(value * (float)maxValue1);
		// With increment 1 the rounding changes nothing here; the slider value is truncated to a
		// count from 0 to 100.
		float steps = Mathf.Round((float)sliderValue1 / (float)incrementValue1);
		sliderValue1 = (int)steps * incrementValue1;
		UpdateCostLabel();
	}

	public void MinusPushed1()
	{
		// Step down, then clamp, so the count never drops below zero.
		if (sliderValue1 > 0)
		{
			sliderValue1 -= incrementValue1;
		}
		if (sliderValue1 < 0)
		{
			sliderValue1 = 0;
		}
		UpdateCostLabel();
		UpdateSlider1();
	}

	public void PlusPushed1()
	{
		if (sliderValue1 < maxValue1)
		{
			sliderValue1 += incrementValue1;
		}
		if (sliderValue1 > maxValue1)
		{
			sliderValue1 = maxValue1;
		}
		UpdateCostLabel();
		UpdateSlider1();
	}

	private void UpdateSlider2()
	{
		mainSlider2.Set((float)sliderValue2 / (float)maxValue2);
	}

	public void SliderMoved2(float value)
	{
		sliderValue2 = (int)(value * (float)maxValue2);
		// Snaps to the nearest multiple of 10: a value of 0.537 gives 537, 53.7 rounds to 54, so
		// the count is 540.
		float steps = Mathf.Round((float)sliderValue2 / (float)incrementValue2);
		sliderValue2 = (int)steps * incrementValue2;
		UpdateCostLabel();
	}

	public void MinusPushed2()
	{
		if (sliderValue2 > 0)
		{
			sliderValue2 -= incrementValue2;
		}
		if (sliderValue2 < 0)
		{
			sliderValue2 = 0;
		}
		UpdateCostLabel();
		UpdateSlider2();
	}

	public void PlusPushed2()
	{
		if (sliderValue2 < maxValue2)
		{
			sliderValue2 += incrementValue2;
		}
		if (sliderValue2 > maxValue2)
		{
			sliderValue2 = maxValue2;
		}
		UpdateCostLabel();
		UpdateSlider2();
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		imageTexture.mainTexture = tmpTexture;
	}

	public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
	{
		// No identifier is checked, and the amount is read from the sliders when OK is pressed,
		// not when the popup opened.
		if (okClicked)
		{
			DoBuyHoodlums();
		}
	}
}
