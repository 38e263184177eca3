using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every table: builds one row per record from m_cellPrefabs under m_tableView. The
/// subclasses say how rows are made (TableView_CreateCells or their own UpdatTable).
/// </summary>
public class GeneralTableView : GeneralScript
{
	[Header("GeneralTableView")]
	public GameObject[] m_cellPrefabs;
	// Rows may differ in height (assignment rows grow with their text), hence a UITable.
	public UITable m_tableView;
	// The object the rows report to.
	public GameObject tableDelegate;

	protected string cellType = string.Empty;
	protected List<JSONObject> serverArr = new List<JSONObject>();
	protected Dictionary<string, JSONObject> serverDict;

	// Destroys the rows at once, so a rebuild in the same frame does not lay out the old ones.
	public void ClearTableView()
	{
		List<GameObject> rows = new List<GameObject>();
		foreach (Transform child in m_tableView.transform)
			rows.Add(child.gameObject);
		foreach (GameObject row in rows)
			DestroyImmediate(row);
	}

	#region TABLE UPDATES
	public virtual void TableView_UpdatTable(List<JSONObject> serverData)
	{
		ClearTableView();
		serverArr = serverData;
		TableView_CreateCells(serverArr);
	}

	public virtual void TableView_UpdatTable(Dictionary<string, JSONObject> tableData, GameObject parentObj)
	{
		ClearTableView();
		serverDict = tableData;
	}

	public virtual void TableView_UpdatTableWithOwnerRef(List<JSONObject> serverData, GameObject ownerRef)
	{
		tableDelegate = ownerRef;
		TableView_UpdatTable(serverData);
	}

	public virtual void TableView_UpdatTableWithOwnerRefAndCellType(List<JSONObject> serverData, GameObject ownerRef, string newCellType)
	{
		cellType = newCellType;
		TableView_UpdatTableWithOwnerRef(serverData, ownerRef);
	}

	// Adds rows for more records (a next page), keeping the rows already shown.
	public virtual void TableView_AddCells(List<JSONObject> serverData)
	{
		if (serverData != null) {
			serverArr.AddRange(serverData);
			TableView_CreateCells(serverData);
		}
	}

	public virtual void TableView_CreateCells(List<JSONObject> serverData)
	{
	}
	#endregion
}
