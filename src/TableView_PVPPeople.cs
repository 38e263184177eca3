/*
 * Builds one cell per row: rows whose cell_type is "title" use m_cellPrefabs[0], and all others
 * use m_cellPrefabs[1]. Each cell is anchored to the scroll view, parented and scaled before it is
 * filled. Its parentTable is the GeneralTableView found on the scroll view's own GameObject, not
 * this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableView_PVPPeople : GeneralTableWithArray {

	public override void TableView_CreateCells(List<JSONObject> serverData) {
		if (serverData.Count > 0) {
			foreach (JSONObject requiredObj in serverData) {
				int cellIndex = 1;

				// HasField is checked first, so a row without cell_type counts as an ordinary row.
				if (requiredObj.HasField("cell_type") && GetStringForKey(requiredObj, "cell_type") == "title") {
					cellIndex = 0;
				}

				GameObject tempObj;
				
				tempObj = Instantiate(m_cellPrefabs[cellIndex], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;

				tempObj.GetComponent<UIWidget>().leftAnchor.target = scrollView.transform;
				tempObj.GetComponent<UIWidget>().leftAnchor.absolute = 4;

				tempObj.GetComponent<UIWidget>().rightAnchor.target = scrollView.transform;
				tempObj.GetComponent<UIWidget>().rightAnchor.absolute = -4;

				tempObj.transform.parent = m_tableView.transform;
				tempObj.transform.localScale = Vector3.one;

				tempObj.GetComponent<TableViewCell_General>().parentTable = scrollView.gameObject.GetComponent<GeneralTableView>();
				
				tempObj.gameObject.SetActive(true);

				// Reposition runs inside the loop, once per cell and before that cell is filled.
				m_tableView.Reposition();
				
				if (tableDelegate != null) {
					tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj, tableDelegate);
				} else {
					tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj);
				}
			}
		}
	}
}
