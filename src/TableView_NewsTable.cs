/*
 * Creates news cells from server data, choosing the prefab for each row separately. After adding
 * all rows it repositions the table and scrolls back to the start.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TableView_NewsTable : GeneralTableWithArray {
	public override void TableView_CreateCells (List<JSONObject> serverData)
	{
		// An empty list adds nothing and leaves the scroll position as it was.
		if (serverData.Count > 0) {
			foreach (var theDataObject in serverData) {

				int typeCodePos = 0;
				// A row whose other_users_id reads 0 uses prefab 1; any other value uses prefab 0.
				if (GetIntegerForKey(theDataObject,"other_users_id") == 0)
					typeCodePos = 1;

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
			scrollView.ResetPosition();
		}

	}
}
