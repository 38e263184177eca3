/*
 * Collects the body of a forum reply. The post button is enabled only while the field has text,
 * and posting hands {"body": text} to the assigned IPopup and then hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForumPostMessagePopup : GeneralPopup
{
	[Header("ForumPostMessagePopup")]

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
		return (PopupType.PopupTypeForumPostMessage);
	}
	
	/// <summary>
	/// Each opening clears the field and disables posting, so a previous draft is not shown or sent
	/// again.
	/// </summary>
	public override void UpdatePopup(string dataString)
	{
		messageTextField.value = string.Empty;

		DisableButton(postButton);
	}
	
	/// <summary>
	/// Runs on each edit of the field, so the button state follows the text.
	/// </summary>
	public void TextFieldValueModified()
	{
		UpdatePostButtonState();
	}

	void UpdatePostButtonState()
	{
		if(messageTextField.value.Length > 0)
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
		
		tmpDict.Add("body", messageTextField.value);
		
		// A fresh dictionary replaces popupResponseDict before OKClicked passes it on.
		popupResponseDict = tmpDict;
		
		OKClicked();
	}
}
