/*
 * Builds one table cell per server row, using m_cellPrefabs[1] when bg_image is empty and
 * m_cellPrefabs[0] otherwise. Each cell is anchored to the scroll view, filled and linked back to
 * this table, then laid out and scrolled to the start. Start finds the nearest UIScrollView above
 * this object, and the anchoring reads that reference, so TableView_UpdatTable must run after
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableView_BuyDiamonds : GeneralTableView {

	public UIScrollView scrollView;
	private Transform mTrans;

	void Start()
	{
		mTrans = transform;
		scrollView = NGUITools.FindInParents<UIScrollView> (mTrans);
	}

	public override void TableView_UpdatTable(List<JSONObject> serverData) {
		ClearTableView();
		
		serverArr = serverData;
		
		foreach (JSONObject requiredObj in serverArr) {
			
			GameObject tempObj;

			if (IsNullOrEmpty(GetStringForKey(requiredObj, "bg_image")))
			{
				tempObj = Instantiate(m_cellPrefabs[1], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;
			}
			else
			{
				tempObj = Instantiate(m_cellPrefabs[0], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;
			}
			
			tempObj.GetComponent<UIWidget>().leftAnchor.target	= scrollView.transform;
			tempObj.GetComponent<UIWidget>().leftAnchor.absolute = 4;
			
			tempObj.GetComponent<UIWidget>().rightAnchor.target	= scrollView.transform;
			tempObj.GetComponent<UIWidget>().rightAnchor.absolute = -4;
			
			tempObj.gameObject.SetActive(true);
			
			tempObj.transform.parent = m_tableView.transform;
			tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj);
			tempObj.transform.localScale = Vector3.one;

			tempObj.GetComponent<TableViewCell_General>().parentTable = this;
		}
		
		m_tableView.Reposition();

		// Scrolls back to the start only after Reposition has given the new content its final
		// layout.
		scrollView.ResetPosition();
	}
}
