/*
 * A news row without an avatar. The update lays out first, moving the date/delete group below the
 * news text and growing the row to fit, then shows the date. Delete sends a server request, and
 * the response handler tells the table owner to refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableViewCell_NewsNoProfile : TableViewCell_General {

	[Header ("TableViewCell_NewsNoProfile")]
	public UILabel newsTextLabel;
	public UILabel dateLabel;

	public UIWidget dateAndDeleteButtonGroup;
	public UIWidget cellWidget;

	[Header ("Default values")]
	public int baseYForGroup;
	/// <summary>
	/// Vertical gap kept between the bottom of the news text and the date/delete group.
	/// </summary>
	public int deltaSpaceBetweenNewsAndGroup; 
	public int baseNewsTextHeight;

	// What the text added to the row last time, so a later update applies only the change.
	private int addedHeight;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		UpdateGroupPositionAndCellHeight ();
		UpdateLabels();
	}

	/// <summary>
	/// The request goes to module MUtils with action delete_news, and this object is passed as the
	/// request's game object.
	/// </summary>
	void DoDeleteNews(Dictionary<string, string> serverRequest) {
		ServerManager.instance.DoRequest(gameObject, "MUtils", "delete_news",serverRequest);
	}
	
	/// <summary>
	/// Named after that module and action. It asks the owner, through SendMessage, to run
	/// UpdateServerInfo with false.
	/// </summary>
	public void MUtils_delete_news(JSONObject serverData) {
		tableOwner.SendMessage ("UpdateServerInfo",false);
	}
	
	void UpdateLabels()
	{
		dateLabel.text = GetStringForKey(cellDetails,"added_date");
	}


	//For different languages the size of the cell can be different
	void UpdateGroupPositionAndCellHeight()
	{
		int currentNewsHeight = newsTextLabel.height;
		// Example: label at y -20 with height 100 and a gap of 10 gives -130. With baseYForGroup
		// -80 the difference is 50, so the row grows by 50 minus the earlier addedHeight.
		int currentPosYForGroup = (int)newsTextLabel.transform.localPosition.y - currentNewsHeight-deltaSpaceBetweenNewsAndGroup;

		// At or above the base position, neither the group nor the row height is changed.
		if (currentPosYForGroup < baseYForGroup) {
			Vector3 posGroup = dateAndDeleteButtonGroup.transform.localPosition;
			posGroup.y = currentPosYForGroup;
			dateAndDeleteButtonGroup.transform.localPosition = posGroup;
			int widthHeightDiffBaseLabel = baseYForGroup - currentPosYForGroup;
			cellWidget.height += widthHeightDiffBaseLabel - addedHeight;
			addedHeight = widthHeightDiffBaseLabel;
		} 
	}

	public override void CellClicked()
	{

		string newsType = GetStringForKey(cellDetails,"news_type");
		switch (newsType) {
			case("trade"): 
				break;
		}

		string title = GetStringForKey(cellDetails,"title");
		switch (title) {
			case("Requested friendship!"): 
				break;
		}
	}

	public void DeleteNewsButtonPushed() {
		Dictionary<string, string> serverRequest = new Dictionary<string, string>();
		// The news id is sent as news_id.
		serverRequest.Add("news_id",GetStringForKey(cellDetails,"id"));
		DoDeleteNews (serverRequest);
	}
}
