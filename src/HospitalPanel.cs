/*
 * Drives a hospital screen where the player picks how much health to buy and pays for it. Viewing
 * the panel requests the hospital details, and the reply sets the current health, the price per
 * unit and the maximum health, then resets the controls. The slider and the plus and minus buttons
 * all change unitsPayed. Every change recomputes the cost and health-after labels and decides
 * which buttons are enabled. Paying sends the unit count, and the healing reply asks for the
 * details again, so the panel rebuilds from the server's values.
 */
using UnityEngine;
using System.Collections.Generic;

public class HospitalPanel: GeneralPanel {

	public UILabel currentHealthLbl;
	public UILabel costLbl;
	public UILabel healthAfterLbl;
	public UISlider healthSlider;
	public UIButton sliderThumb;
	public UIButton minusButton;
	public UIButton plusButton;
	public UIButton payButton;

	#region internal variables

	int currentHealth;
	int unitPrice;
	int maxHealth;
	/// <summary>
	/// The number of health units chosen, kept between 0 and maxHealth - currentHealth by the plus
	/// and minus guards and by the slider mapping.
	/// </summary>
	int unitsPayed;

	#endregion

	#region Monobehaviour Functions

	#endregion

	#region Base Staff Implementation

	void Start() {
		unitPrice = 0;
		unitsPayed = 0;
	}
	
	public override string GetPanelTitle() {
		return "Hospital";
	}
	
	public override PanelType GetPanelType() {
		return PanelType.PanelTypeHospital;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false){
		
		//This panel only requests server when it will be viewed
		ServerManager.instance.DoRequest(gameObject,"MUtils","hospital_details_unity", null);
	}

	public void MUtils_hospital_details_unity(JSONObject serverData){
		UpdatePanel(serverData);
		//Parsing all needed data
		currentHealth = GetIntegerForKey(serverData,"Health");
		unitPrice = GetIntegerForKey(serverData,"Unit Health Price");
		maxHealth = GetIntegerForKey(serverData,"Maximum User Health");

		SetupPanelDependingOnServerValues();
	}

	public void MUtils_user_healing_unity(JSONObject serverData){
		UpdateServerInfo();
	}
	#endregion

	private void SetupPanelDependingOnServerValues() {
		//By default pay and minus are disabled
		healthSlider.value = 0f;
		currentHealthLbl.text = currentHealth.ToString() + "/" + maxHealth.ToString();

		DisableButton(payButton);
		DisableButton(minusButton);
		UpdateCost();
		UpdateHealthAfterTreatmentLabel();

		//If user does not need any healing
		if (currentHealth >= maxHealth){
			DisableButton(healthSlider.gameObject.GetComponent<UIButton>());
			DisableButton(sliderThumb);
			DisableButton(plusButton);
			DisableButton(payButton);
		}else{
			EnableButton(healthSlider.gameObject.GetComponent<UIButton>());
			EnableButton(sliderThumb);
			EnableButton(plusButton);
		}

		//If user needs healing - slider starts at 100%
		if (currentHealth < maxHealth){
			// Moving the slider to 1 preselects a full heal; passing true lets the slider notify
			// its listeners of the change.
			healthSlider.Set(1f, true);
		}
	}

	#region UI staff

	void UpdateUIObjects() {
		UpdateCost();
		UpdateHealthAfterTreatmentLabel();

		//Enable all buttons first
		EnableAllUIButtons();

		//The user does not want heal - disable minus and pay
		if (unitsPayed == 0){
			DisableButton(minusButton);
			DisableButton(payButton);
		} else 
		//The user wants the 100% fix - disable plus number of units
		if (currentHealth + unitsPayed == maxHealth){
			DisableButton(plusButton);
		}
	}

	void EnableAllUIButtons() {
		EnableButton(minusButton);
		EnableButton(plusButton);
		EnableButton(payButton);
	}

	void UpdateCost() {
		costLbl.text = "$" + (unitsPayed * unitPrice).ToString();
	}

	void UpdateHealthAfterTreatmentLabel() {
		healthAfterLbl.text = (currentHealth + unitsPayed).ToString();
	}

	void UpdateSlider() {
		// This reverses SliderMoved, for example 20 of 40 missing units gives 0.5; passing false
		// keeps the slider from feeding its value back and truncating unitsPayed again.
		healthSlider.Set((float)unitsPayed / (float)(maxHealth - currentHealth), false);
	}

	public void SliderMoved(float value) {
		// Maps the slider fraction to whole units, for example current 60, max 100 and value 0.5
		// give (int)(0.5 * 40) = 20 units, which at a price of 5 shows $100.
		unitsPayed = (int)(value * (maxHealth - currentHealth));
		UpdateUIObjects();
	}

	#endregion

	#region UI callbacks

	public void PayHealth() {
		Dictionary<string,string> request_params = new Dictionary<string, string>();
		request_params.Add("health_units", unitsPayed.ToString());
		ServerManager.instance.DoRequest(gameObject, "MUtils", "user_healing_unity", request_params);
	}

	public void MinusPushed() {
		// The bound check keeps the count from going below zero even if the button is still
		// pressed.
		if (unitsPayed > 0) {
			--unitsPayed;
		}
		UpdateUIObjects();
		UpdateSlider();
	}
	
	public void PlusPushed() {
		if (unitsPayed < maxHealth - currentHealth) {
			++unitsPayed;
		}
		UpdateUIObjects();
		UpdateSlider();
	}

	#endregion

}
