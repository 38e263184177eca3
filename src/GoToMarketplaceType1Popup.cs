/*
 * Shows a title and body from server JSON and reports confirmation to the assigned IPopup before
 * hiding.
 */
using UnityEngine;

public class GoToMarketplaceType1Popup : GeneralPopup
{
	[Header("GoToMarketplaceType1Popup")]

	public UILabel titleLabel;
	public UILabel textBodyLabel;

	protected IPopup m_popupInterface;

	public IPopup popupInterface
	{
		set{m_popupInterface = value;}
		get{return m_popupInterface;}
	}

	public void OKClicked()
	{
		m_popupInterface.ConfirmButtonClicked(this, true);
		HidePopup();
	}

	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeGoToMarketplaceType1);
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		// The title is replaced only when it is longer than one character; an empty or
		// one-character title keeps the label's existing text.
		if(GetStringForKey(data, "title").Length > 1)
		{
			titleLabel.text = GetStringForKey(data, "title");
		}

		textBodyLabel.text = GetStringForKey(data, "body");
	}
}
