/*
 * Fills a reusable alert from server JSON that comes in one of two shapes. An "extra_buttons" list
 * turns OK and Cancel into refill-payment buttons, while a "buttons" list of typed entries comes
 * with a title and text. UpdatePopup stores its choice either as an action code in each button's
 * GeneralButton.extraID or in buttonType. OKClicked and CancelClick read those back to pick a
 * server request or a panel to open. In OKClicked a go-to buttonType takes precedence over the OK
 * button's code, and refill requests all go through CallServerFunction to the "MUserStats"
 * handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomPopup : SimplePopup
{
	/// <summary>
	/// Besides closing, this button becomes the second payment choice when "extra_buttons" holds
	/// two entries; its extraID then selects the request CancelClick sends.
	/// </summary>
	public GameObject CancelButton;
	public GameObject ExtraButton;

	/// <summary>
	/// Set on a copy that PanelsManager opens for a later alert of one list; the copy goes when it
	/// closes.
	/// </summary>
	[HideInInspector] public bool destroyOnClose;

	/// <summary>
	/// Set only in the "buttons" branch; while it holds a go-to value, OKClicked opens a panel and
	/// ignores the OK button's extraID.
	/// </summary>
	PopupButtonType buttonType;

	void Awake()
	{
		buttonType = PopupButtonType.PopupButtonTypeNone;
	}

	/// <summary>
	/// Deactivating the popup is what removes copies flagged destroyOnClose; other instances
	/// survive to be reused.
	/// </summary>
	void OnDisable()
	{
		if (destroyOnClose)
			Destroy(gameObject);
	}

	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeCustom;
	}

	/// <summary>
	/// Resets the extra button, buttonType, OK's visibility and the buttons' labels and actions
	/// first, so a reused popup does not keep the previous call's buttons or action.
	/// </summary>
	public override void UpdatePopup(JSONObject data) 
	{
		ExtraButton.SetActive(false);
		buttonType = PopupButtonType.PopupButtonTypeNone;
		OKButton.SetActive(true);
		OKButton.GetComponentInChildren<UILabel>().text = "OK";
		OKButton.GetComponent<GeneralButton>().extraID = string.Empty;
		CancelButton.GetComponentInChildren<UILabel>().text = "Cancel";
		CancelButton.GetComponent<GeneralButton>().extraID = string.Empty;

		// In this branch only the text label is written from "result"; the title label keeps the
		// text it already had. The list must hold at least one entry, because the first is read
		// without checking the count.
		if(data.HasField("extra_buttons"))
		{
			textLbl.GetComponent<UILabel>().text = GetStringForKey(data, "result");

			List<JSONObject> extraButtonArray = GetListForKey(data, "extra_buttons");

			//OK button
			switch(extraButtonArray[0].str)
			{
			case "heat_cash":
				OKButton.GetComponentInChildren<UILabel>().text = "Pay Heat Cash";
				OKButton.GetComponent<GeneralButton>().extraID = "heat_cash";
				break;

			case "health_cash":
				OKButton.GetComponentInChildren<UILabel>().text = "Pay Health Cash";
				OKButton.GetComponent<GeneralButton>().extraID = "health_cash";
				break;

			case "stamina_rc":
				OKButton.GetComponentInChildren<UILabel>().text = "Refill Stamina";
				OKButton.GetComponent<GeneralButton>().extraID = "stamina_rc";
				break;
			}

			//extraButton
			if(extraButtonArray.Count == 2)
			{
				switch(extraButtonArray[1].str)
				{
				case "heat_rc":
					CancelButton.GetComponentInChildren<UILabel>().text = "Pay Heat Diamonds";
					CancelButton.GetComponent<GeneralButton>().extraID = "heat_rc";
					break;
				
				case "health_rc":
					CancelButton.GetComponentInChildren<UILabel>().text = "Pay Health Diamonds";
					CancelButton.GetComponent<GeneralButton>().extraID = "health_rc";
					break;
				}

				//Show the extra button
				ExtraButton.SetActive(true);
			}
			else
			{
				CancelButton.GetComponentInChildren<UILabel>().text = "Cancel";
				CancelButton.GetComponent<GeneralButton>().extraID = string.Empty;
			}
		}
		else
		{
			titleLbl.GetComponent<UILabel>().text = GetStringForKey(data, "title");
			textLbl.GetComponent<UILabel>().text = GetStringForKey(data, "text");
			
			// Entries are applied in order, so a later one overwrites labels an earlier one set. A
			// "cancel" entry hides OK, and a later "buy_rc" or "increase_stats" entry relabels OK
			// without showing it again.
			ArrayList buttonArray = GetArrayForKey(data, "buttons");
			OKButton.SetActive(true);
			
			foreach (JSONObject tmpBtn in buttonArray)
			{
				if(GetStringForKey(tmpBtn, "btn_type") == "cancel")
				{
					CancelButton.GetComponentInChildren<UILabel>().text = GetStringForKey(tmpBtn, "btn_title");
					CancelButton.GetComponent<GeneralButton>().extraID = string.Empty;

					//Hide the ok button
					OKButton.SetActive(false);
				}
				else if(GetStringForKey(tmpBtn, "btn_type") == "buy_rc")
				{
					OKButton.GetComponentInChildren<UILabel>().text = GetStringForKey(tmpBtn, "btn_title");
					// With this type, OK opens the diamond-buying panel and Cancel becomes a plain
					// "Close" with no request behind it.
					buttonType = PopupButtonType.PopupButtonTypeGoToBuyRC;
					
					CancelButton.GetComponentInChildren<UILabel>().text = "Close";
					CancelButton.GetComponent<GeneralButton>().extraID = string.Empty;
				}
				else if(GetStringForKey(tmpBtn, "btn_type") == "increase_stats")
				{
					OKButton.GetComponentInChildren<UILabel>().text = GetStringForKey(tmpBtn, "btn_title");
					buttonType = PopupButtonType.PopupButtonTypeGoToSpendRC;
					
					CancelButton.GetComponentInChildren<UILabel>().text = "Close";
					CancelButton.GetComponent<GeneralButton>().extraID = string.Empty;
				}
			}
		}
	}
		
	/// <summary>
	/// Passes this popup's gameObject along with the named request to the "MUserStats" handler.
	/// </summary>
	void CallServerFunction(string fName)
	{
		ServerManager.instance.DoRequest(gameObject, "MUserStats", fName);
	}

	/// <summary>
	/// buttonType is checked first; only when it is none does the OK button's extraID pick a refill
	/// request. An empty or unknown id does nothing; for example, "stamina_rc" sends
	/// "refill_stamina".
	/// </summary>
	public void OKClicked()
	{
		if(buttonType == PopupButtonType.PopupButtonTypeGoToBuyRC)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeBuyDiamonds);
		}
		else if(buttonType == PopupButtonType.PopupButtonTypeGoToSpendRC)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeSpendRC, "2");
		}
		else
		{
			//OK button
			switch(OKButton.GetComponent<GeneralButton>().extraID)
			{
			case "heat_cash":
				CallServerFunction("refill_heat_cash");
				break;
				
			case "health_cash":
				CallServerFunction("refill_health_cash");
				break;
				
			case "stamina_rc":
				CallServerFunction("refill_stamina");
				break;
			}
		}
	}

	/// <summary>
	/// Only "heat_rc" and "health_rc" send a request; an empty extraID, as on a plain Cancel or
	/// Close, does nothing here.
	/// </summary>
	public void CancelClick()
	{
		//extraButton
		switch(CancelButton.GetComponent<GeneralButton>().extraID)
		{
		case "heat_rc":
			CallServerFunction("refill_heat_rc");
			break;
			
		case "health_rc":
			CallServerFunction("refill_health_rc");
			break;
		}
	}
}
