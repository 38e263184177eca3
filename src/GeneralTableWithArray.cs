/*
 * Rebuilds a scroll list of cells from a list of JSON objects. The update methods clear the table,
 * move it back to the top, store the list and build one cell per entry. The owner and cell-type
 * variants set the delegate or the cell type first, then chain down to that update. Adding cells
 * appends to the stored list and builds cells only for the new entries.
 */
using UnityEngine;
using System.Collections.Generic;
//This class is for table views that are not dictionaries


public class GeneralTableWithArray : GeneralTableView {

    #region "public variables"
    [Header("GeneralTableWithArray")]
    public UIScrollView scrollView;
    #endregion

    #region "public functions"
    public override void TableView_UpdatTable(List<JSONObject> serverData){
	//the server data needs to be an array
	ClearTableView();

	// Only y goes to 0, so the refilled list starts at the top while x and z stay as they were.
	m_tableView.transform.localPosition = new Vector3(m_tableView.transform.localPosition.x, 0.0f, m_tableView.transform.localPosition.z);

	serverArr = serverData;
	TableView_CreateCells(serverArr);		
    }

    public override void TableView_UpdatTableWithOwnerRef(List<JSONObject> serverData, GameObject ownerRef){
	tableDelegate = ownerRef;
	TableView_UpdatTable(serverData);
    }

    public override void TableView_UpdatTableWithOwnerRefAndCellType(List<JSONObject> serverData, GameObject ownerRef, string newCellType){
	cellType = newCellType;
	TableView_UpdatTableWithOwnerRef(serverData, ownerRef);
    }

    //this function adds more cells onto a table
    public override void TableView_AddCells(List<JSONObject> serverData){
	if(serverData != null){
	    // Cells already on screen stay, and only the entries passed in here get new cells.
	    serverArr.AddRange(serverData);			
	    TableView_CreateCells(serverData);			
	}
    }
    
    public override void TableView_CreateCells(List<JSONObject> serverData){
	if((serverData != null) && (serverData.Count > 0)){
	    foreach(var serverObj in serverData){
		// Reset inside the loop, so every cell comes from the first prefab.
		int prefCounter = 0;
		GameObject obj = (GameObject)Instantiate (m_cellPrefabs[prefCounter], m_tableView.transform.position, m_tableView.transform.rotation);

		obj.GetComponent<UIWidget>().leftAnchor.target = scrollView.transform;
		// Together with the -4 on the right, this insets each cell 4 units from both sides of the
		// scroll view.
		obj.GetComponent<UIWidget>().leftAnchor.absolute = 4;
		obj.GetComponent<UIWidget>().rightAnchor.target = scrollView.transform;
		obj.GetComponent<UIWidget>().rightAnchor.absolute = -4;
		//this does the position setting	    
		obj.transform.parent = m_tableView.transform;
		obj.transform.localScale = Vector3.one;
		obj.GetComponent<TableViewCell_General>().parentTable = scrollView.gameObject.GetComponent<GeneralTableView>();

		//set active, after its a child in the hierarchy
		obj.gameObject.SetActive(true);
		// Runs after each cell is parented and active, so the layout includes that cell.
		m_tableView.Reposition();
		
		// Set through the owner-ref update, the delegate is also handed to each cell with its
		// data.
		if(tableDelegate!=null)
		    obj.GetComponent<TableViewCell_General>().UpdateCell(serverObj, tableDelegate);
		else
		    obj.GetComponent<TableViewCell_General>().UpdateCell(serverObj);
	    }
	}	
    }    
    #endregion
}
