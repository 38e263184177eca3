using UnityEngine;

public class GeneralTopMenuButton : GeneralButton {

    private GameObject parentMenuObj;
    
    public override void ButtonClicked() {
	//call the parent menu to deselect the menuButtons
	if(parentMenuObj != null){
	    // The menu resets the other buttons before this button's own click handling runs.
	    parentMenuObj.SendMessage("MenuButtonClicked", this.gameObject);
	}
	//highlight own button
	base.ButtonClicked();
    }

    public void SetParentMenu(GameObject parentMenu){
	parentMenuObj = parentMenu;
    }
    
}
