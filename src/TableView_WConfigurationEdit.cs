using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weapon configuration editing table that links each cell to the owner's
/// WeaponsConfigurationEditPanel.
/// </summary>
public class TableView_WConfigurationEdit : GeneralTableWithArray, IWepConfigEditCell {
	public override void TableView_CreateCells (List<JSONObject> serverData)
	{
		if (serverData.Count > 0) {
			foreach (var theDataObject in serverData) {

				int typeCodePos = 0;



				var newCell = (GameObject)Instantiate (m_cellPrefabs [typeCodePos], m_tableView.transform.position, m_tableView.transform.rotation);
				newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
				newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
				newCell.gameObject.SetActive (true);
				newCell.transform.parent = m_tableView.transform;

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
				TableViewCell_WConfigurationEdit tmpCellScript = newCell.GetComponent<TableViewCell_WConfigurationEdit>();
				// Each cell reports its value changes to the panel on the delegate object; a table
				// built without a delegate takes them itself.
				tmpCellScript.wepConfigEditCellInterface = tableDelegate != null ? tableDelegate.GetComponent<WeaponsConfigurationEditPanel>() : (IWepConfigEditCell)this;

			}
			m_tableView.Reposition();
			scrollView.ResetPosition();
		}
	}

	public void ItemValuesChanged(int deltaAtt, int deltaDef, int deltaSlots, int amount, int totalAmount, string itemID)
	{

	}

}
