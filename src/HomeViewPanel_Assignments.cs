/*
 * Supplies only the "Assignments" title and its panel type to the panel framework.
 */
using UnityEngine;

public class HomeViewPanel_Assignments : GeneralPanel {

    void Start() {

    }

    public override string GetPanelTitle() {
    	
		return "Assignments";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeHomeView_Assignments;
	}	
	
}
