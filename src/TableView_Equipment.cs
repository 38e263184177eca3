/*
 * Rebuilds an equipment list from server data, choosing the cell prefab by whether the user is a
 * weapon master. Each call clears the table, records the owner as delegate, and creates one
 * anchored cell per object. Every cell is linked back to this table and to its owner. A cell click
 * is forwarded to the owner as ItemSelected.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TableView_Equipment : GeneralTableView {

	public UIScrollView scrollView;

	private Transform mTrans;

	private void Start()
	{
		mTrans = transform;
		// Start replaces any inspector value with the nearest parent scroll view, which the cell
		// anchors use.
		scrollView = NGUITools.FindInParents<UIScrollView> (mTrans);
	}

	public override void TableView_UpdatTableWithOwnerRef (List<JSONObject> serverData, GameObject ownerRef)
	{
		ClearTableView ();

		tableDelegate = ownerRef;

		serverArr = serverData;
		foreach (var theDataObject in serverArr) {

			GameObject newCell;

			// Weapon masters get prefab 1 and everyone else gets prefab 0, the same for every row.
			if (UserManager.instance.isWeaponMaster)
				newCell = (GameObject)Instantiate (m_cellPrefabs [1], m_tableView.transform.position, m_tableView.transform.rotation);
			else
				newCell = (GameObject)Instantiate (m_cellPrefabs [0], m_tableView.transform.position, m_tableView.transform.rotation);
			
			newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
			newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
			newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
			newCell.gameObject.SetActive (true);
			newCell.transform.parent = m_tableView.transform;

			newCell.GetComponent<TableViewCell_General> ().UpdateCell (theDataObject);


			newCell.transform.localScale = Vector3.one;
			newCell.GetComponent<TableViewCell_General> ().parentTable = this;
			newCell.GetComponent<TableViewCell_General> ().tableOwner = ownerRef;
			// Scaling looks messed up (by Unity bug?) so resetting scale back to these values

		}

		m_tableView.Reposition();
		scrollView.ResetPosition ();

	}

	public void CellClicked(TableViewCell_General theCell)
	{
		if (tableDelegate) {
			tableDelegate.SendMessage("ItemSelected", theCell , SendMessageOptions.DontRequireReceiver);
		}
	}

}
