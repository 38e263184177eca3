using UnityEngine;
using UnityEngine.Assertions.Must;

/// <summary>
/// Builds a row of buttons from a JSON array. The first button uses the left prefab, the last uses
/// the right prefab, and the rest use the center prefab. Clicks are reported to the sender as
/// "ButtonClickedIndex".
/// </summary>
public class GeneralTopMenu : GeneralScript {

    public Object leftButtonPref;
    public Object rightButtonPref;
    public Object centerButtonPref;

    public UISprite leftArrow;
    public UISprite rightArrow;
    public UISlider mainSlider;
    
    public UIGrid selfGrid;
    private GameObject parentObj;
    private GameObject[] buttonsList;
    private float defaultCellWidth;
    
    
    void Start() {
	//arrows are optional, I you should have none or both of them on.
	if(leftArrow != null && rightArrow != null && mainSlider != null){
	    // Arrows are only tracked when both arrows and the slider are set. The scroll view must
	    // sit on selfGrid's parent.
	    selfGrid.transform.parent.GetComponent<UIScrollView>().onDragFinished += MenuFinishedMoving;
	    Log("TopMenu onDragFinished attached");
	}
    }

    //this is the delegate called every time the scrollview is done moving.  
    void MenuFinishedMoving() {
	// Below 0.2 only the right arrow shows, above 0.8 only the left one, and in between both do,
	// as the menu can scroll either way.
	if(mainSlider.value < 0.2f ){
	    leftArrow.gameObject.SetActive(false);
	    rightArrow.gameObject.SetActive(true);
	}
	else if(mainSlider.value > 0.8f ){
	    leftArrow.gameObject.SetActive(true);
	    rightArrow.gameObject.SetActive(false);
	}	
	else{
	    leftArrow.gameObject.SetActive(true);
	    rightArrow.gameObject.SetActive(true);
	}	    
    }

    public void ResetPositionToDefault(){
	selfGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
    
    //this function removes all the buttons from the grid and readds the required buttons.
    public void ClearMenu(){
	foreach(Transform child in selfGrid.GetChildList()){
	    selfGrid.RemoveChild(child);
	    // Destroyed at once so the following Reposition no longer counts these children.
	    DestroyImmediate(child.gameObject);
	}
	selfGrid.Reposition();
	selfGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	// An empty array, so PressButton and index lookups see no stale buttons.
	buttonsList = new GameObject[0];
    }

    //Expected data here ["Album1", "album2"]
    public void UpdateTopMenu(JSONObject menuButtons, GameObject senderObj) {
		
	parentObj = senderObj;
	if(selfGrid != null){
	    ClearMenu();
	}
	// Input that is not an array leaves the menu empty.
	if(menuButtons.type == JSONObject.Type.ARRAY) {
	    //in case the UIWidgets are sizes differently we need to calculate the width of all the buttoms and
	    //use the width of the drag pannel to calculate by how much that panel should be modified not to be
	    //able to scroll.

	    buttonsList = new GameObject[menuButtons.list.Count];		
	    GameObject buttonCell;
	    int btnCounter = 0;
	    float totalWidth = 0;

	    foreach(JSONObject inf in menuButtons.list) {
		//instantiate the button				
		if(menuButtons.list.Count == 1) {
		    buttonCell = Instantiate(centerButtonPref, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else if(btnCounter == 0) {
		    buttonCell = Instantiate(leftButtonPref, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else if( btnCounter >= menuButtons.list.Count-1) {
		    buttonCell = Instantiate(rightButtonPref, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else {
		    buttonCell = Instantiate(centerButtonPref, Vector3.zero, Quaternion.identity) as GameObject;
		}
		buttonsList[btnCounter] = buttonCell;
		btnCounter++;
		
		// pass on the server data about the button to the button                        
		buttonCell.GetComponent<GeneralTopMenuButton>().SetDetails(inf);
		buttonCell.GetComponent<GeneralTopMenuButton>().SetSender(parentObj);
		//probaly not the best way to do this.
		buttonCell.GetComponent<GeneralTopMenuButton>().SetParentMenu(this.gameObject);
		// Sums the prefab widths before any resizing. This total decides whether the buttons fill
		// the panel.
		totalWidth += buttonCell.GetComponent<UIWidget>().localSize.x;
	    }

	    // Must run before AddChild and Reposition so the grid lays out with the new cellWidth.
	    RecalculateTheButtonsWidth(totalWidth);
	    
	    foreach(GameObject button in buttonsList) {
		selfGrid.AddChild(button.transform);
	    }
	    selfGrid.Reposition();
	    selfGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	    foreach(Transform btn in selfGrid.GetChildList()){
		btn.localScale = Vector3.one;
	    }
	}

	selfGrid.Reposition();
	selfGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
   
    //This function recalculates teh cell size if the total width is lass then the width
    //of the parent panel
    private void RecalculateTheButtonsWidth(float totalWidth){
	// The grid's original cellWidth is captured once, so it can be restored when the buttons
	// overflow the panel.
	if(defaultCellWidth == 0)
	    defaultCellWidth = selfGrid.cellWidth;

	float parentViewWidth = gameObject.GetComponent<UIPanel>().GetViewSize().x;
	    
	// With no buttons there is no width to share out, so the default cell width stays.
	if(totalWidth < parentViewWidth && buttonsList.Length > 0){	    
	    //in case we have little buttons, we need to recalculate the cell width of the grid.
	    float	newWidth = parentViewWidth/ buttonsList.Length - 5;
	    int counter = 0;
	    foreach(GameObject btn in buttonsList) {
		//ustall systems require int types so cast is here
		btn.gameObject.GetComponent<UIWidget>().width = (int)newWidth;
		counter++;
	    }
	        
	    selfGrid.cellWidth = (int)newWidth;
	    // All buttons fit, so there is nothing to scroll towards.
	    if(rightArrow != null)
		rightArrow.gameObject.SetActive(false);
	}
	else {
	    //the menu stretches behind us so we should reset it to the default value ( we can have if's but this is more elegant
	    selfGrid.cellWidth = defaultCellWidth;
	}
    }

    //this function unselects all buttons except the selected button
    private void UnselectAllButtonsExceptButton(GameObject selectedButton) {
	foreach(GameObject btn in buttonsList) {
	    if(btn != selectedButton) {
		EnableTopMenuButton(btn.GetComponent<UIButton>(), GetPrefabForSelectedButton(btn.gameObject).normalSprite);
	    }
	    else {
		SetPushStateForButton(selectedButton.GetComponent<UIButton>(), GetPrefabForSelectedButton(btn.gameObject).pressedSprite);
	    }
	}
    }
    
    //this function returns a corrent prefab for button g, identifying the type of the button is does so by checking the name of 
    //the button against the names of prefabs
    private UIButton GetPrefabForSelectedButton(GameObject buttonGO) {
	GameObject prefab;
	// Matching is by name containment, since instantiated copies carry the prefab name plus
	// "(Clone)". Anything unmatched is treated as the right prefab.
	if(buttonGO.name.Contains(leftButtonPref.name) ) {
	    prefab = leftButtonPref as GameObject;
	}
	else if(buttonGO.name.Contains(centerButtonPref.name) ) {
	    prefab = centerButtonPref as GameObject;
	}
	else {
	    prefab = rightButtonPref as GameObject;
	}
	return prefab.GetComponent<UIButton>();
    }

    //This function will press a button at index,
    public void PressButton(int buttonIndex){
	//first make sure that index is within the range
	if(buttonIndex >= 0 && buttonIndex < buttonsList.Length){
	    var btnGO = buttonsList[buttonIndex];
	    btnGO.GetComponent<UIButton>().DoClick();
	}
    }

    //WORKAROUND since IndexOf is not available on non array variable, and need to do it using a for loop
    private int GetIndexOfButton(GameObject btn){
	// Returns buttonsList.Length when the button is not in the list.
	int retVal = 0;
	for(int i=0; i<buttonsList.Length; i++){
	    if(btn == buttonsList[i])
		break;
	    retVal++;
	}
	return retVal;
    }
    
    //this delegate funciton gets called when the button is clicked
    public void MenuButtonClicked(GameObject selectedButton) {
	//let each grid know that the button was clicked
	UnselectAllButtonsExceptButton(selectedButton);
	
	//broadcast button click to the parent view - as long as its not a wall button
	if(parentObj != null){
	    // The index is the button's position in buttonsList, and the receiver is optional.
	    parentObj.SendMessage("ButtonClickedIndex", GetIndexOfButton(selectedButton),SendMessageOptions.DontRequireReceiver);
	}
    }

    public void MenuButtonClickedByIndex(int index){
	// This only updates the selection sprites and does not notify parentObj. The index is not
	// range checked.
	UnselectAllButtonsExceptButton(buttonsList[index]);
    }			    

    public void SetSender(GameObject senderObj){
	// Buttons already in the grid get the new sender too.
	parentObj = senderObj;
	//now pass this down to all the self Grid children.
	foreach(Transform button in selfGrid.GetChildList()){
	    button.gameObject.GetComponent<GeneralTopMenuButton>().SetSender(parentObj);	    
	}
    }    
}
