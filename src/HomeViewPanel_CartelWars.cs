/*
 * Supplies only the "Cartel Wars" title and its panel type to the panel framework.
 */
using UnityEngine;

public class HomeViewPanel_CartelWars : GeneralPanel {

    void Start() {

    }

    public override string GetPanelTitle() {
		
		return "Cartel Wars";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeHomeView_CartelWars;
	}	
	
}
