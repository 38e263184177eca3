/*
 * Rebuilds an earn-cash action list for an owner object. Each update records the owner as
 * delegate, clears the table, and creates a prefab-0 cell for every object. Each cell is parented,
 * anchored, linked to the scroll view's GeneralTableView and repositioned, then filled, with the
 * delegate passed when there is one.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TableView_TheActionsEarnCash : GeneralTableView {

	public UIScrollView scrollView;

	private Transform mTrans;

	private void Start()
	{
		mTrans = transform;
		scrollView = NGUITools.FindInParents<UIScrollView> (mTrans);
	}
	public override void TableView_UpdatTableWithOwnerRef (List<JSONObject> serverData, GameObject ownerRef)
	{
		tableDelegate = ownerRef;

		ClearTableView();

		serverArr = serverData;
		int listPositionIndex =0;
		foreach (var theDataObject in serverArr) {


			// listPositionIndex stays 0, so every row uses the first prefab.
			var newCell = (GameObject)Instantiate (m_cellPrefabs [listPositionIndex], m_tableView.transform.position, m_tableView.transform.rotation);
			newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
			newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
			newCell.transform.parent = m_tableView.transform;
			newCell.transform.localScale = Vector3.one;
			newCell.GetComponent<TableViewCell_General> ().parentTable = scrollView.gameObject.GetComponent<GeneralTableView> ();
			newCell.gameObject.SetActive (true);
			// Repositioning happens for each row, before the cell is filled with its data.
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
