/*
 * Creates inventory cells from server data, using one prefab for the whole batch based on the
 * table's cellType. Each cell is anchored to the scroll view, added under the table and filled
 * with its object and the delegate. The table is then repositioned once; an empty list changes
 * nothing.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TableView_Inventory : GeneralTableWithArray {
	public override void TableView_CreateCells (List<JSONObject> serverData)
	{
		if (serverData.Count > 0) {
			foreach (var theDataObject in serverData) {

				int typeCodePos = 0;
				// cellType "3" maps to prefab 1, "4" maps to prefab 2, and anything else uses
				// prefab 0.
				if (cellType.Equals ("3"))
					typeCodePos = 1;
				else if (cellType.Equals ("4"))
					typeCodePos = 2;

				var newCell = (GameObject)Instantiate (m_cellPrefabs [typeCodePos], m_tableView.transform.position, m_tableView.transform.rotation);
				newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
				newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
				newCell.gameObject.SetActive (true);
				newCell.transform.parent = m_tableView.transform;

				newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject, this.tableDelegate);

				newCell.transform.localScale = Vector3.one;
				// Scaling looks messed up (by Unity bug?) so resetting scale back to these values

			}
			m_tableView.Reposition();
		}

	}
}
