/*
 * Confirm popup with an input field. TextFieldChanged copies each new value into valueStr. Awake
 * and UpdateTitle reset the field to 0, but valueStr is reset only in Awake.
 */
using UnityEngine;

public class TextFieldPopup : ConfirmPopup
{
	//custom
	public string valueStr;
	public UIInput mainTextField;
	
	void Awake()
	{
		valueStr = string.Empty;
		mainTextField.value = "0";
	}

	public override PopupType GetPopupType()
	{
		return PopupType.PopupTypeTextField;
	}
	
	public override void UpdateTitle(string title)
	{
		titleLbl.GetComponent<UILabel>().text = title;
		mainTextField.value = "0";
	}
	
	public void TextFieldChanged(string value)
	{
		valueStr = value;
	}
}
