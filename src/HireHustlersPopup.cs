using UnityEngine;

public class HireHustlersPopup : GeneralPopup
{
	[Header("SellType1Popup")]

	public UILabel titleLabel;
	public UILabel bodyTextLabel;
	public UIInput hustlersNumberTextField;
	public UILabel infoTextLabel;

	public UIButton hireHustlerButton;

	protected IPopup m_popupInterface;

	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeHireHustlers);
	}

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

	/// <summary>
	/// Start runs only once, so UpdatePopup does not disable the button again on reuse.
	/// </summary>
	void Start()
	{
		DisableButton(hireHustlerButton);
	}

	public override void UpdatePopup(JSONObject data)
	{
		hustlersNumberTextField.value = string.Empty;
		
		if(GetStringForKey(data, "title").Length > 0)
		{
			titleLabel.text = GetStringForKey(data, "title");
		}
		
		string bodyText = GetStringForKey(data, "body");
		
		// Turns escaped sequences from the server text into real characters. Escaped tabs are
		// removed rather than converted. An escaped backslash is held as \u0001 until the end, so
		// the backslash it leaves is not read again as the start of another sequence.
		string infoText = GetStringForKey(data, "info_text")
			.Replace("\\\\", "\u0001")
				.Replace("\\n", "\n")
				.Replace("\\r", "\r")
				.Replace("\\t", string.Empty)
					.Replace("\\/", "/")
					.Replace("\\\"", "\"")
					.Replace("\u0001", "\\");
		
		bodyTextLabel.text = bodyText;
		
		infoTextLabel.text = infoText;
	}

	/// <summary>
	/// Any text that int.TryParse accepts enables hiring, including zero and negative numbers. The
	/// raw text is what gets sent.
	/// </summary>
	public void TextFieldValueChanged(string hustlersToHire)
	{
		int i;

		bool success = int.TryParse(hustlersToHire, out i);

		if(success)
		{
			EnableButton(hireHustlerButton);
			
			// Clearing first keeps only the latest valid entry under "hustlers_no".
			popupResponseDict.Clear();
			
			popupResponseDict.Add("hustlers_no", hustlersToHire);
		}
		else
		{
			DisableButton(hireHustlerButton);
		}
	}
}
