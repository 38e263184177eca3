/*
 * Collects a new forum thread's title and body. Posting is enabled only while both fields hold
 * text, and the post button hands {"title", "body"} to the assigned IPopup and then hides the
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForumPostThreadPopup : GeneralPopup
{
	[Header("ForumPostThreadPopup")]

	public UIInput titleTextField;
	public UIInput messageTextField;
	public UIButton postButton;

	protected IPopup m_popupInterface;

	public IPopup popupInterface
	{
		set{m_popupInterface = value;}
		get{return m_popupInterface;}
	}

	public void OKClicked()
	{
		m_popupInterface.ConfirmButtonClicked(this, true, popupResponseDict);
		HidePopup();
	}

	public override PopupType GetPopupType()
	{
		return (PopupType.PopupTypeForumPostThread);
	}
	
	public override void UpdatePopup(string dataString)
	{
		titleTextField.value = string.Empty;
		messageTextField.value = string.Empty;

		DisableButton(postButton);
	}
	
	public void TextFieldValueModified()
	{
		UpdatePostButtonState();
	}

	void UpdatePostButtonState()
	{
		// Both fields must be non-empty; for example, a filled title with an empty body keeps the
		// button disabled.
		if((titleTextField.value.Length > 0) && (messageTextField.value.Length > 0))
		{
			EnableButton(postButton);
		}
		else
		{
			DisableButton(postButton);
		}
	}

	public void PostButtonPushed()
	{
		Dictionary<string, string> tmpDict = new Dictionary<string, string>();

		tmpDict.Add("title", titleTextField.value);
		tmpDict.Add("body", messageTextField.value);

		// The new dictionary replaces popupResponseDict before OKClicked reads it.
		popupResponseDict = tmpDict;
		
		OKClicked();
	}
}
