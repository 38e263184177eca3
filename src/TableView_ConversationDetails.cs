using DG.Tweening;
using UnityEngine;

/// <summary>
/// Builds a conversation list in which each run of messages that share a "sent_date" is preceded by
/// a date header row.
/// </summary>
public class TableView_ConversationDetails : GeneralTableWithArray
{
	// The date of the last row shown, so rows added by a poll get a header only when the date changes.
	string tmpStr = string.Empty;

	public override void TableView_CreateCells (System.Collections.Generic.List<JSONObject> serverData)
	{
		if (serverData.Count > 0) {
			if (m_tableView.transform.childCount == 0)
				tmpStr = null;
			for (int i = 0; i < serverData.Count; i++) {
				JSONObject tmpObj = serverData [i];
				int typeCodePos = 1;

				// On an empty table or when the date changes (an empty date counts as a date), a header
				// (prefab 0) is emitted first and i steps back, so the same message is processed again
				// on the next pass as a normal row.
				if (tmpStr == null || !tmpStr.Equals (GetStringForKey (tmpObj, "sent_date"))) {
					tmpStr = GetStringForKey (tmpObj, "sent_date");
					typeCodePos = 0;
					i--;
				}

				var newCell = (GameObject)Instantiate (m_cellPrefabs [typeCodePos], m_tableView.transform.position, m_tableView.transform.rotation);
				newCell.GetComponent<UIWidget> ().leftAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().leftAnchor.absolute = 4;
				newCell.GetComponent<UIWidget> ().rightAnchor.target = scrollView.transform;
				newCell.GetComponent<UIWidget> ().rightAnchor.absolute = -4;
				newCell.gameObject.SetActive (true);
				newCell.transform.parent = m_tableView.transform;
				if (typeCodePos == 1) {
					newCell.GetComponent<TableViewCell_General> ().UpdateCell (tmpObj, this.tableDelegate);

				} else {
					// The header cell gets only a "text" field holding the date, not the message
					// data.
					JSONObject tmp = new JSONObject (JSONObject.Type.OBJECT);
					tmp.AddField ("text", GetStringForKey (tmpObj, "sent_date"));
					newCell.GetComponent<TableViewCell_General> ().UpdateCell (tmp, this.tableDelegate);
				}
				newCell.transform.localScale = Vector3.one;
				// Scaling looks messed up (by Unity bug?) so resetting scale back to these values

			}
			// Repositioning is delayed 0.3 s rather than run at once.
			this.Invoke("TableReposition",0.3f);
		}


	}

	void TableReposition ()
	{
		m_tableView.Reposition ();
	}
}
