/*
 * Shows title and body from the data. Each \/ becomes /, then every remaining backslash is
 * dropped, so a literal \n shows as n.
 */
using UnityEngine;
using System;

public class SimpleWithTitlePopup : SimplePopup 
{
	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeSimpleWithTitle;
	}

	public override void UpdatePopup(JSONObject data)
	{
		titleLbl.GetComponent<UILabel>().text = GetStringForKey(data, "title").Replace("\\/", "/").Replace("\\", string.Empty);
		textLbl.GetComponent<UILabel>().text = GetStringForKey(data, "body").Replace("\\/", "/").Replace("\\", string.Empty);
	}
}
