using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reputation table in which rows with cell_type "header" use prefab 1.
/// </summary>
public class TableView_Reputation : GeneralTableWithArray {
	public override void TableView_CreateCells (List<JSONObject> serverData)
	{
		if (serverData.Count > 0) {
			foreach (var theDataObject in serverData) {

				int typeCodePos = 0;
				if (GetStringForKey(theDataObject,"cell_type").Equals("header"))
					typeCodePos = 1;



				var newCell = (GameObject)Instantiate (m_cellPrefabs [typeCodePos], m_tableView.transform.position, m_tableView.transform.rotation);
				newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
				newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
				newCell.gameObject.SetActive (true);
				newCell.transform.parent = m_tableView.transform;

				// With no delegate, the cell is updated through the overload that takes only the
				// data.
				if(tableDelegate!=null)
				{
					newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject,this.tableDelegate);
				}
				else
				{
					newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject);
				}

				newCell.transform.localScale = Vector3.one;
				// Scaling is IMPORTANT!!!! MAKE SURE TO DO IT!!! FOR SOME BIZAAAARE
				// REASON THE SCALING GETS SOME WEIRD NEW VALUES EVENT THOUGH WE HAVE
				// SET THE PREFABS TO HAVE (1,1,1) in the prefabs, this is a Unity bug!!!


			}
			// Layout and scroll reset run only when there is at least one row.
			m_tableView.Reposition();
			scrollView.ResetPosition();

		}
	}
	
}
