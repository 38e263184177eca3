using UnityEngine;

public class TableViewCell_LiveChat  : TableViewCell_General, IDownloadImage 
{
	public UITexture imageTexture;
	public UILabel postTime;
	public UILabel messageTextLabel;
	public UIWidget cellWidget;

	private int baseMessageTextHeight = 18;
	// What the text added to the row last time, so a later update applies only the change.
	private int addedHeight;
	
	
	void Start()
	{
		
	}

	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		titleText.text = GetStringForKey(cellDetails, "nickname");
		subTitleText.text = GetStringForKey(detObj, "chat_txt");
		postTime.text = GetStringForKey(detObj, "posted_time");
		// Runs after the text is set so the label height reflects the new message.
		UpdateGroupPositionAndCellHeight();

		imageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails, "avatar"), this, true, "default");
	}

	private void UpdateGroupPositionAndCellHeight()
	{
		int messageTextHeight = messageTextLabel.height;
		// The cell grows by how far the label exceeds its 18-pixel single-line base.
		int differenceOffset = messageTextHeight - baseMessageTextHeight;
		cellWidget.height = cellWidget.height + differenceOffset - addedHeight;
		addedHeight = differenceOffset;
	}

	public void GoToProfileButtonPushed()
	{
		// Rows with no positive user id, such as system messages, open no profile.
		if (GetIntegerForKey(cellDetails, "users_id") > 0)
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "users_id"));
		}
	}
	
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		imageTexture.mainTexture = tmpTexture;
	}
}
