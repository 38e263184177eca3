/*
 * Builds filter cells from server rows and keeps their GameObjects in tableCellList so that a
 * selection can reach every cell. CellSelected records the chosen ID and asks each cell to update
 * its selected state against it. activeSelectionID starts as "0".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TableView_CommoditiesMarketplaceFilter : GeneralTableWithArray {
	/// <summary>
	/// Holds only the cells made by the latest TableView_CreateCells call; each must carry
	/// TableViewCell_CommoditiesMarketplaceFilter for CellSelected to work.
	/// </summary>
	ArrayList tableCellList = new ArrayList();
	string activeSelectionID = "0";
	
	public override void TableView_CreateCells(List<JSONObject> serverData) {
		tableCellList.Clear();
		
		// With an empty list no cell is made, and neither Reposition nor ResetPosition runs.
		if (serverData.Count > 0) {
			foreach (JSONObject requiredObj in serverData) {
				int usedPrefabIndex = 0;
				
				GameObject tempObj;
				
				tempObj = Instantiate(m_cellPrefabs[usedPrefabIndex], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;

				tempObj.GetComponent<TableViewCell_General>().parentTable = this;
				
				tempObj.GetComponent<UIWidget>().leftAnchor.target	= scrollView.transform;
				tempObj.GetComponent<UIWidget>().leftAnchor.absolute = 4;
				
				tempObj.GetComponent<UIWidget>().rightAnchor.target	= scrollView.transform;
				tempObj.GetComponent<UIWidget>().rightAnchor.absolute = -4;

				tempObj.gameObject.SetActive(true);
				
				tempObj.transform.parent = m_tableView.transform;

				// Cells receive tableDelegate along with their row when one is set, and only the
				// row otherwise.
				if (tableDelegate != null) {
					tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj, tableDelegate);
				} else {
					tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj);
				}
				
				tempObj.transform.localScale = Vector3.one;
				
				tableCellList.Add(tempObj);
			}
			
			m_tableView.Reposition();
			scrollView.ResetPosition ();
		}
	}
	
	public void CellSelected(string cellID) {
		UpdateActiveSelectionID(cellID);
		
		foreach(GameObject tempCell in tableCellList) {
			tempCell.GetComponent<TableViewCell_CommoditiesMarketplaceFilter>().UpdateCellSelectedStateForID(activeSelectionID);
		}
	}
	
	public void UpdateActiveSelectionID(string newSelectionID) {
		activeSelectionID = newSelectionID;
	}
	
	public string GetActiveSelectionID() {
		return activeSelectionID;
	}
}
