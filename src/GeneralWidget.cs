using System;
using UnityEngine;

public class GeneralWidget : GeneralScript {
    
    
    /// <summary>
    /// Fills GeneralLabel and GeneralCheckbox children whose serverKey appears in serverInfo. Keys
    /// that are missing leave the widget unchanged.
    /// </summary>
    public void UpdateWidget(JSONObject serverInfo){
	GeneralLabel genLabel;		

	foreach(Transform child in transform){
	    genLabel = child.GetComponent<GeneralLabel>();
	    if(genLabel){
		if(serverInfo.keys.Contains(genLabel.serverKey)){
		    string tempStr = GetStringForKey(serverInfo, genLabel.serverKey);
		    //set the actual information
		    genLabel.UpdateLabel(tempStr);
		}
	    }
	    //recurse the label search down the hierarchy  (1)
	    foreach(GeneralLabel tmpGeneralLabel in child.GetComponentsInChildren<GeneralLabel>()){
		// GetComponentsInChildren includes the child itself, so a label on a direct child is set
		// twice with the same value.
		if(serverInfo.keys.Contains(tmpGeneralLabel.serverKey)){
		    string tempStr = GetStringForKey(serverInfo, tmpGeneralLabel.serverKey);
		    //set the actual information
		    tmpGeneralLabel.UpdateLabel(tempStr);
		}				
	    }
	}
	
	//handle checkboxes
	foreach(Transform child in transform){
	    // Checkboxes are only looked up on direct children.
	    GeneralCheckbox genCheckbox = child.GetComponent<GeneralCheckbox>();
	    if(genCheckbox){
		//is the server key in the server response
		if(serverInfo.keys.Contains(genCheckbox.serverKey)){
		    //set the actual information
		    int checkVal = GetIntegerForKey(serverInfo, genCheckbox.serverKey);
		    // Only the value 1 checks the box; any other number unchecks it.
		    genCheckbox.UpdateCheckbox(checkVal == 1 ? true : false);
		}
	    }
	}		
    }
}
