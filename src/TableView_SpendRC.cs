/*
 * Rebuilds a list of spending options, choosing each row's prefab from its own data. Cells are
 * anchored flush to the scroll view, linked to the GeneralTableView on the scroll view's object,
 * and filled. The table is repositioned once at the end.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TableView_SpendRC : GeneralTableView {

	public UIScrollView scrollView;

	public override void TableView_UpdatTable (List<JSONObject> serverData)
	{
		ClearTableView ();

		serverArr = serverData;
		foreach (var theDataObject in serverArr) {

			int typeCodePos = 0;
			int incrementValue = GetIntegerForKey (theDataObject, "increment_value");
			// An increment_value above 0 takes priority and gives prefab 1. Otherwise a type of
			// "textfield" gives prefab 2, and anything else gives prefab 0.
			if (incrementValue > 0) {
				typeCodePos = 1;
			} else if ((GetStringForKey (theDataObject, "type") == "textfield")) {
				typeCodePos = 2;
			}

			var newCell = (GameObject)Instantiate (m_cellPrefabs [typeCodePos], m_tableView.transform.position, m_tableView.transform.rotation);
			newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
			newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().rightAnchor.absolute = 0;
			newCell.gameObject.SetActive (true);


			// parentTable is taken from the scroll view's object, not from this component.
			newCell.GetComponent<TableViewCell_General> ().parentTable = scrollView.gameObject.GetComponent<GeneralTableView> ();

			newCell.transform.parent = m_tableView.transform;

			newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject);

			newCell.transform.localScale = Vector3.one;
			// Scaling looks messed up (by Unity bug?) so resetting scale back to these values

		}

		m_tableView.Reposition();

	}
}
