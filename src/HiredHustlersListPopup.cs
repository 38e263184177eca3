/*
 * Stores the server data and passes its list to the child GeneralTableView, with this gameObject
 * as the owner. Confirmation goes to the assigned IPopup along with popupResponseDict.
 */
using UnityEngine;

public class HiredHustlersListPopup : GeneralPopup
{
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
		return(PopupType.PopupTypeHiredHustlersList);
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		popupReceivedData = data;
		
		// Uses the first GeneralTableView found on this object or its children;
		// popupReceivedData.list is handed over as it is.
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(popupReceivedData.list, gameObject);
	}
}
