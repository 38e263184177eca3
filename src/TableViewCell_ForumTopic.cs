/*
 * A forum topic row that stores the topic id on update. When clicked, it sends TopicCellClicked to
 * the table owner with the id and the topic name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_ForumTopic : TableViewCell_General {

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		// cellID is set here, so CellClicked relies on UpdateCell having run first.
		cellID = GetStringForKey(cellDetails,"id");
	}
	
	public override void CellClicked()
	{
		base.CellClicked();
		Dictionary<string,string> tmpDictionary = new Dictionary<string, string>();
		tmpDictionary.Add("id",cellID);
		tmpDictionary.Add("topic_name",GetStringForKey(cellDetails,"name"));
		tableOwner.SendMessage("TopicCellClicked",tmpDictionary);
	}

}
