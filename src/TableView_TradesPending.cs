/*
 * Creates pending trade cells, using one prefab for the whole batch based on the table's cellType.
 * Each cell is anchored to the scroll view and filled with its object and the delegate. The table
 * is repositioned once after all rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableView_TradesPending : GeneralTableWithArray {

	public override void TableView_CreateCells (List<JSONObject> serverData)
	{
		if (serverData.Count > 0) {
			foreach (var theDataObject in serverData) {

				int typeCodePos = 0;

				// sent, received, bling_sent and bling_received map to prefabs 0 to 3; any other
				// cellType falls back to prefab 0.
				switch (cellType) {
				case "sent":
					typeCodePos = 0;
					break;
				case "received":
					typeCodePos = 1;
					break;
				case "bling_sent":
					typeCodePos = 2;
					break;
				case "bling_received":
					typeCodePos = 3;
					break;
				default:
					break;
				}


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
