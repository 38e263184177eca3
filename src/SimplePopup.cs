/*
 * Generic message popup. UpdatePopup(JSONObject) shows result, or details when result is NO, after
 * turning escaped \/, \n and \" into their plain characters. It sets the title only when
 * result_title is non-empty. When macro is 1, the OK button is placed at a random spot and
 * HidePopup declines to close.
 */
using UnityEngine;
using System;

public class SimplePopup : GeneralPopup 
{
	public GameObject titleLbl;
	public GameObject textLbl;
	public GameObject OKButton;
	
	void Start()
	{
	}
	
	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeSimple;
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		popupReceivedData = data;
		
		string result = GetStringForKey(data, "result").Replace("\\/", "/").Replace("\\n", "\n").Replace("\\\"", "\"");
		if (result == "NO") {
			result = GetStringForKey(data, "details").Replace("\\/", "/").Replace("\\n", "\n").Replace("\\\"", "\"");
		}
		textLbl.GetComponent<UILabel>().text = result;
		
		// Custom Title that comes from the server
		string resultTitle = GetStringForKey(data, "result_title").Replace("\\/", "/").Replace("\\n", "\n").Replace("\\\"", "\"");
		if (!String.IsNullOrEmpty(resultTitle))
		{
			titleLbl.GetComponent<UILabel>().text = resultTitle;
		}

		if (GetIntegerForKey(data, "macro") == 1) {
			// The int overload of Random.Range excludes its maximum, so x falls in -70..79 and y
			// in -190..-91.
			float _x = UnityEngine.Random.Range(-70, 80);
			float _y = UnityEngine.Random.Range(-190, -90);
			OKButton.transform.localPosition = new Vector3(_x, _y,0);
		}else {
			OKButton.transform.localPosition = new Vector3(0, -129,0);
		}
	}

	/// <summary>
	/// Declared without override, so the macro check applies only to calls made through a
	/// SimplePopup-typed reference.
	/// </summary>
	public void HidePopup()
	{
		if ((popupReceivedData != null) && (GetIntegerForKey(popupReceivedData,"macro") == 1)) {
			return;
		}
		base.HidePopup();
	}

	public override void UpdateTitle(string title)
	{
		titleLbl.GetComponent<UILabel>().text = title;
	}
	
	public override void UpdatePopup(string popupText)
	{
		if (textLbl) {
			textLbl.GetComponent<UILabel>().text = popupText.Replace("\\/", "/").Replace("\\n", "\n").Replace("\\\"", "\"");
		}
	}

	public override void UpdatePopupButtons(string btnOKTitle,string btnCancelTitle)
	{
		// Only the OK label is set; the cancel title is ignored.
		if (OKButton && (OKButton.GetComponentInChildren<UILabel>() != null)) {
			OKButton.GetComponentInChildren<UILabel>().text = btnOKTitle;
		}
	}
}
