/*
 * Offers a choice between crew and cartel headquarters, opens the matching panel and then hides;
 * UpdatePopup needs no data.
 */
using UnityEngine;

public class CrewCartelSelectionPopup : GeneralPopup {
    protected IPopup m_popupInterface;

    #region Init
    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeCrewCartelSelection;
    }
    #endregion
    #region Properties
    public IPopup popupInterface{
        set{m_popupInterface = value;}
        get{return m_popupInterface;}
    }
	#endregion


	#region Button Actions
	public void CrewHeadquatersClicked() {
        PanelsManager.instance.ShowPanel(PanelType.PanelTypeMyCrew, "0", true);
        HidePopup();
	}

	public void CartelHeadquatersClicked() {
        int myCartel = StringToInt(UserManager.instance.cartelID);
        // A cartelID that converts to a positive number opens the player's cartel; otherwise the
        // form-cartel panel is shown.
        if (myCartel > 0)
        {
            PanelsManager.instance.ShowPanel(PanelType.PanelTypeMyCartel, "0", true);
        }
        else
        {
            PanelsManager.instance.ShowPanel(PanelType.PanelTypeFormCartel, "0", true);
        }
        HidePopup();
	}
    #endregion
    #region GeneralPopup Functions
    public override void UpdatePopup(string dataString)
    {
    }
    #endregion
}
