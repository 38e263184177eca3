/*
 * Routes the headquarters buttons: crew always opens the crew panel, and cartel opens the cartel
 * panel when the user's cartel ID converts to a value above zero, else the form-cartel panel.
 */
using UnityEngine;

public class CrewCartelSelectionWidget : GeneralWidget 
{

	public void CrewHeadquatersClicked ()
	{
		PanelsManager.instance.ShowPanel (PanelType.PanelTypeMyCrew, "0");
	}

	public void CartelHeadquatersClicked ()
	{
		var tmpCartelID = StringToInt (UserManager.instance.cartelID);
		if (tmpCartelID > 0) {
			// show my cartel panel
			PanelsManager.instance.ShowPanel (PanelType.PanelTypeMyCartel, "0");
		} else {
			// show form panel to crew member
			PanelsManager.instance.ShowPanel (PanelType.PanelTypeFormCartel, "0");
		}
	}
}
