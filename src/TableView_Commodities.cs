/*
 * Fills the table in two ways. The dictionary overload turns each key and value into an object
 * with id and name fields; the list overload passes each server row as it stands. Both clear the
 * old cells, anchor each new cell to the scroll view, give it its data and link it back to this
 * table, with one Reposition at the end. CellClicked passes a tapped cell on to tableDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableView_Commodities : GeneralTableView {

	public UIScrollView scrollView;
	private Transform mTrans;
	
	void Start()
	{
		mTrans = transform;
		scrollView = NGUITools.FindInParents<UIScrollView> (mTrans);
	}

	public override void TableView_UpdatTable(Dictionary<string, JSONObject> tableData, GameObject parentObj)
	{
		ClearTableView();
		
		serverDict = tableData;
		
		foreach (KeyValuePair<string, JSONObject> requiredObj in serverDict)
		{
			GameObject tempObj;
			
			tempObj = Instantiate(m_cellPrefabs[0], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;
			
			tempObj.gameObject.SetActive(true);

			// Example: key "7" with value v becomes {"id": "7", "name": v}; cells follow the
			// dictionary's enumeration order.
			JSONObject tempRequiredObj = new JSONObject(JSONObject.Type.OBJECT);
			
			tempRequiredObj.AddField("id", requiredObj.Key);
			tempRequiredObj.AddField("name", requiredObj.Value);

			tempObj.GetComponent<UIWidget>().leftAnchor.target = scrollView.transform;
            // Zero insets here, where the list overload uses 4 and -4, so these cells span the
            // scroll view's full width.
            tempObj.GetComponent<UIWidget>().leftAnchor.absolute = 0;

			tempObj.GetComponent<UIWidget>().rightAnchor.target = scrollView.transform;
            tempObj.GetComponent<UIWidget>().rightAnchor.absolute = 0;

			tempObj.transform.parent = m_tableView.transform;
			tempObj.GetComponent<TableViewCell_General>().UpdateCell(tempRequiredObj, parentObj);
			tempObj.transform.localScale = Vector3.one;

			tempObj.GetComponent<TableViewCell_General>().parentTable = this;
		}
		
		m_tableView.Reposition();
	}

	public override void TableView_UpdatTable(List<JSONObject> serverData)
	{
		ClearTableView();

		// Looked up again from transform because this can run before Start has set mTrans and scrollView.
		scrollView = NGUITools.FindInParents<UIScrollView> (transform);
		
		serverArr = serverData;
		
		foreach (JSONObject requiredObj in serverArr) {
			int usedPrefabIndex = 0;
			
			GameObject tempObj;
			
			tempObj = Instantiate(m_cellPrefabs[usedPrefabIndex], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;
			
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
	}

	public void CellClicked(TableViewCell_General theCell) {
		// This is a Unity object test, false when tableDelegate is null or destroyed; with
		// DontRequireReceiver nothing fails if no component on it has CommoditySelected.
		if (tableDelegate) {
			tableDelegate.SendMessage("CommoditySelected", theCell, SendMessageOptions.DontRequireReceiver);
		}
	}
}
