/*
 * Creates earn-reputation rows from server data, with header rows using their own prefab. Each
 * cell is anchored, parented, linked to the scroll view's GeneralTableView and activated. The
 * table is then repositioned and the cell filled, with the delegate when one is set.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TableView_TheActionsEarnReputation : GeneralTableWithArray {
	public override void TableView_CreateCells (List<JSONObject> serverData)
	{
		// An empty list creates nothing.
		if (serverData.Count > 0) {
			foreach (var theDataObject in serverData) {

				int typeCodePos = 0;
				// A cell_type of "header" selects prefab 1; every other row uses prefab 0.
				if (GetStringForKey(theDataObject,"cell_type").Equals("header"))
					typeCodePos = 1;

				var newCell = (GameObject)Instantiate (m_cellPrefabs [typeCodePos], m_tableView.transform.position, m_tableView.transform.rotation);
				newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
				newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
				newCell.transform.parent = m_tableView.transform;
				newCell.transform.localScale = Vector3.one;
				newCell.GetComponent<TableViewCell_General> ().parentTable = scrollView.gameObject.GetComponent<GeneralTableView> ();
				newCell.gameObject.SetActive (true);
				m_tableView.Reposition();
				if(tableDelegate!=null)
				{
					newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject,this.tableDelegate);
				}
				else
				{
					newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject);

				}

			}
		}
	}
}
