/*
 * Builds one table cell per server row, using m_cellPrefabs[1] for rows whose current_value is
 * empty and m_cellPrefabs[0] for the rest. Each cell is stretched between the scroll view's edges
 * with a 4-unit inset, filled from its row and linked back to this table. A single Reposition lays
 * everything out once all rows are in.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableView_Achievements : GeneralTableWithArray {
	
	public override void TableView_UpdatTable(List<JSONObject> serverData) {
		ClearTableView();
		
		serverArr = serverData;
		
		foreach (JSONObject requiredObj in serverArr) {
			
			GameObject tempObj;

            if (IsNullOrEmpty(GetStringForKey(requiredObj, "current_value")))
			{
				tempObj = Instantiate(m_cellPrefabs[1], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;
			}
			else
			{
                tempObj = Instantiate(m_cellPrefabs[0], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;
			}

            tempObj.GetComponent<UIWidget>().leftAnchor.target = scrollView.transform;
            tempObj.GetComponent<UIWidget>().leftAnchor.absolute = 4;

            tempObj.GetComponent<UIWidget>().rightAnchor.target = scrollView.transform;
            tempObj.GetComponent<UIWidget>().rightAnchor.absolute = -4;
			
			tempObj.gameObject.SetActive(true);
			
			tempObj.transform.parent = m_tableView.transform;
			tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj);
			// Setting transform.parent keeps the world scale, so the local scale is reset to one
			// after parenting.
			tempObj.transform.localScale = Vector3.one;

            tempObj.GetComponent<TableViewCell_General>().parentTable = this;
		}
		
		m_tableView.Reposition();
	}
}
