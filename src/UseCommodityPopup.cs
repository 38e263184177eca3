/*
 * Shows a commodity's options in a child table and confirms the chosen one. UpdatePopup hands the
 * data's list field to the first GeneralTableView below it, with this popup as owner, and sets the
 * title to "<commodity_name> options". OptionSelected turns the picked option into
 * popupResponseDict, reports it through m_popupInterface and hides the popup.
 */
using UnityEngine;

public class UseCommodityPopup : GeneralPopup {
	[Header("UseCommodityPopup")]
	public UILabel titleLabel;

	protected IPopup m_popupInterface;

	public IPopup popupInterface {
		get
		{
			return m_popupInterface;
		}
		set
		{
			m_popupInterface = value;
		}
	}

	public void OKClicked() {
		m_popupInterface.ConfirmButtonClicked(this, true, popupResponseDict);
		HidePopup();
	}

	public override PopupType GetPopupType() {
		return PopupType.PopupTypeUseCommodity;
	}

	public override void UpdatePopup(JSONObject data) {
		popupReceivedData = data;
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(popupReceivedData.GetField("list").list, this.gameObject);
		UpdateLabels();
	}

	void UpdateLabels() {
		titleLabel.text = GetStringForKey(popupReceivedData, "commodity_name") + " options";
	}

	public void OptionSelected(JSONObject optionDetailsData) {
		popupResponseDict = ConvertJSONToStringDictionary(optionDetailsData);
		OKClicked();
	}
}
