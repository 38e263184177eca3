/*
 * Builds one cell per sent-request row, choosing the prefab from the row's integer cell_type cast
 * to RequestCellType. Each cell is anchored to the scroll view with a 4-unit inset, activated,
 * parented and filled, receiving tableDelegate when one is set. After the loop the table
 * repositions once and scrolls back to its start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableView_MyCrewInvSent : GeneralTableWithArray
{
    public override void TableView_CreateCells(List<JSONObject> serverData)
    {
        // An empty list creates nothing and skips the Reposition and ResetPosition calls.
        if (serverData.Count > 0)
        {
            foreach (JSONObject requiredObj in serverData)
            {
                int cellTypeIndex = 0;

                // Example: a row whose cell_type casts to ReqCellTypeCartel gets m_cellPrefabs[2],
                // and a value matching neither named case falls through to m_cellPrefabs[0]. The
                // prefab array therefore needs at least three entries whenever cartel rows can
                // arrive.
                cellTypeIndex = GetIntegerForKey(requiredObj, "cell_type");

                RequestCellType requestCellType = (RequestCellType)cellTypeIndex;

                int usedPrefabIndex = 0;

                if (requestCellType == RequestCellType.ReqCellTypePlayer)
                {
                    usedPrefabIndex = 1;
                }
                else if (requestCellType == RequestCellType.ReqCellTypeCartel)
                {
                    usedPrefabIndex = 2;
                }

                GameObject tempObj;

                tempObj = Instantiate(m_cellPrefabs[usedPrefabIndex], m_tableView.transform.position, m_tableView.transform.rotation) as GameObject;

                tempObj.GetComponent<UIWidget>().leftAnchor.target = scrollView.transform;
                tempObj.GetComponent<UIWidget>().leftAnchor.absolute = 4;

                tempObj.GetComponent<UIWidget>().rightAnchor.target = scrollView.transform;
                tempObj.GetComponent<UIWidget>().rightAnchor.absolute = -4;

                tempObj.gameObject.SetActive(true);

                tempObj.transform.parent = m_tableView.transform;

                if (tableDelegate != null)
                {
                    tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj, tableDelegate);
                }
                else
                {
                    tempObj.GetComponent<TableViewCell_General>().UpdateCell(requiredObj);
                }

                tempObj.transform.localScale = Vector3.one;
            }

            m_tableView.Reposition();
            scrollView.ResetPosition();
        }
    }
}
