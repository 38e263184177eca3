using UnityEngine;

/// <summary>
/// Message row whose height grows with its text.
/// </summary>
public class TableViewCell_ConvDetailsMessage : TableViewCell_General
{
	[Header("TableViewCell_ConvDetailsMessage")]
	public UILabel messageTextLabel;

	public UILabel playerNameLabel;

	public UIWidget cellWidget;

	[Header("Default Values")]
	public int baseMessageTextHeight;

	// What the text added to the row last time, so a later update applies only the change.
	private int addedHeight;

	public override void UpdateCell(JSONObject detObj, GameObject parentObj)
	{
		base.UpdateCell(detObj, parentObj);
		// The height is adjusted after a delay so the label has laid out its text first.
		Invoke("UpdateGroupPositionAndCellHeight", 0.1f);
		UpdateLabels();
	}

	private void UpdateGroupPositionAndCellHeight()
	{
		int height = messageTextLabel.height;
		// Grows the row by how much the text exceeds its default height; shorter text shrinks it.
		cellWidget.height += height - baseMessageTextHeight - addedHeight;
		addedHeight = height - baseMessageTextHeight;
	}

	private void UpdateLabels()
	{
		// The player's own messages show the local nickname instead of the one from the server.
		if (GetIntegerForKey(cellDetails, "sender_users_id") == UserManager.instance.GetUserID())
		{
			playerNameLabel.text = UserManager.instance.nickname;
		}
		else
		{
			playerNameLabel.text = GetStringForKey(cellDetails, "nickname");
		}
	}
}
