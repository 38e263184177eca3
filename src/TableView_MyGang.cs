/*
 * Rebuilds a gang member list. Each update clears the table, keeps the data as serverArr, and
 * makes one prefab-0 cell per object, anchored 4 units inside the scroll view on each side and
 * pointed back at this table. Clicks reach tableDelegate as ItemSelected.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TableView_MyGang : GeneralTableView {

	public UIScrollView scrollView;

	private Transform mTrans;

	private void Start()
	{
		mTrans = transform;
		// Start replaces scrollView with the nearest parent UIScrollView, which every cell's
		// anchors use.
		scrollView = NGUITools.FindInParents<UIScrollView> (mTrans);
	}

	public override void TableView_UpdatTable (List<JSONObject> serverData)
	{
		ClearTableView ();

		serverArr = serverData;
		foreach (var theDataObject in serverArr) {

			int typeCodePos = 0;


			var newCell = (GameObject)Instantiate (m_cellPrefabs [typeCodePos], m_tableView.transform.position, m_tableView.transform.rotation);
			newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
			newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
			newCell.gameObject.SetActive (true);
			newCell.transform.parent = m_tableView.transform;

			newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject);


			newCell.transform.localScale = Vector3.one;
			// Scaling looks messed up (by Unity bug?) so resetting scale back to these values

			newCell.GetComponent<TableViewCell_General> ().parentTable = this;
		}

		m_tableView.Reposition();

	}

	public void CellClicked(TableViewCell_General theCell)
	{
		// With no delegate the click is ignored; DontRequireReceiver keeps an unhandled message
		// silent.
		if (tableDelegate) {
			tableDelegate.SendMessage("ItemSelected", theCell , SendMessageOptions.DontRequireReceiver);
		}
	}

}
