/*
 * Rating popup. Each time it is shown, UpdatePopup resets the popup to five lit stars. StarPressed
 * records the chosen count and swaps the star sprites. Each of the three buttons posts its option
 * with the star count to save_rate_us. The reply handler acts only after the ok button: below four
 * stars it opens an email, otherwise it opens the store link, and then it hides the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RateUsPopup : SimplePopup 
{
	public UISprite[] allStars;
	private int selectedStars = 5;
	private bool rateSelected;
	
	private void Start()
	{
	}
	
	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeRateUs;
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		rateSelected = false;
		StarPressed(5);
	}

	private void SaveRateUsOption(string opt)
	{
		Dictionary<string, string> dictPost = new Dictionary<string, string>();
		dictPost.Add("option", opt);
		dictPost.Add("number_of_stars", selectedStars.ToString());
		ServerManager.instance.DoRequest(gameObject, "MUsers", "save_rate_us", dictPost, string.Empty);
	}

	public void MUsers_save_rate_us(JSONObject serverData)
	{
		if (rateSelected) {
			if (selectedStars < 4) {
				SendEmail("support@game-studio.example", "Nice game, but...", "Some issues:");
			}else {
				// The stored link has its \/ sequences turned into / before it is opened.
				Application.OpenURL(UserManager.instance.gameURLS["app_store_android"].str.Replace("\\/", "/"));				
			}
		}
		HidePopup();
	}
	

	public void StarPressed(int starNO)
	{
		selectedStars = starNO;
		
		int index = 0;
		foreach(UISprite star in allStars)
		{
			// Lights the first starNO sprites: with five stars, starNO 3 gives indices 0-2 stele1
			// and indices 3-4 stele2.
			if (index <= starNO - 1) {
				star.spriteName = "stele1";
			}else {
				star.spriteName = "stele2";
			}
			index++;
		}
	}
	
	public void IRateButtonPressed()
	{
		SaveRateUsOption("ok");
		rateSelected = true;
	}
	
	public void LaterButtonPressed()
	{
		SaveRateUsOption("later");
	}
	
	public void NeverButtonPressed()
	{
		SaveRateUsOption("never");
	}
}
public class RateUsStar : GeneralScript 
{
	public int starNO;
}
