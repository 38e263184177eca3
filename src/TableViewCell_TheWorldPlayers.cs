using UnityEngine;

#pragma warning disable 0109

/// <summary>
/// Displays another player in a table row. Loading is deferred as in the action cell: UpdateCell
/// loads at once only if the row is within the visible band. Otherwise LateUpdate checks each frame
/// and loads once it is. Loading fills the accolades, online state, attack button, rank icon and
/// avatar. Quick stats come separately through UpdateQuickInfo. The attack button sends the player
/// id to the table owner, and a click opens that player's profile.
/// </summary>
public class TableViewCell_TheWorldPlayers : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_TheWorldPlayers")]
	public UILabel 					healthLabel;
	public UILabel 					actionsLabel;
	public UILabel 					fightsLabel;
	public AccoladesPanel 			accoladesPanel;
	public UILabel 					onlineOfflineLabel;
	public UIButton				 	attackButton;
	public UITexture 				avatarImage;
	
	public GameObject				capoIconGO;
	public GameObject				donIconGO;
	
	/// <summary>
	/// Whether the current data has been shown. While false, LateUpdate keeps testing visibility.
	/// </summary>
	bool cellLoaded;
	
	void Start () 
	{
		
	}
	
	// Cell Data from Server
	
	// Defers loading image and data
	public override void UpdateCell(JSONObject serverInfo)
	{
		base.UpdateCell(serverInfo);
		// New data is loaded again, now or once the cell comes into view.
		cellLoaded = false;
		
		// Defers loading of cell and catches when it is visible by the user
		Vector3 localPosition = this.transform.localPosition;
		// A row closer to the table origin than the view height plus table offset loads now. For
		// example, with height 800 and offset 0, a row at y -300 loads now and one at y -900
		// waits.
		if (Mathf.Abs(localPosition.y) < (parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y))
        {
            cellLoaded = true;
			DoUpdateCell();
		}
	}
	
	void DoUpdateCell()
	{
    	accoladesPanel.UpdateAccolades(cellDetails);
		UpdateUI();
	}
	
	void LateUpdate()
	{
		if (!cellLoaded)
        {
			Vector3 localPosition = this.transform.localPosition;
			if (Mathf.Abs(localPosition.y) < (parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y))
	        {
	            cellLoaded = true;
				DoUpdateCell();
			}
		}
	}
	
	void UpdateUI()
	{
		// Starts from offline so a row updated with new data never keeps an earlier online state.
		// Only the exact string "yes" switches it.
		onlineOfflineLabel.text = "offline";
		if (GetStringForKey(cellDetails, "online").Equals("yes"))
		{
			onlineOfflineLabel.text = "ONLINE";
		}
		
		// Only the string "1" enables attacking. A missing key or any other value disables the
		// button.
		if (GetStringForKey(cellDetails, "can_attack").Equals("1"))
		{
			attackButton.isEnabled = true;
		}
		else
		{
			attackButton.isEnabled = false;
		}
		
		// Level 3 or higher shows the don icon, and level 2 shows the capo icon. Lower levels show
		// neither. Both icons are reset first.
		int playerLevelID = GetIntegerForKey(cellDetails, "level_id");
		capoIconGO.SetActive(false);
		donIconGO.SetActive(false);
        if (playerLevelID >= 3)
        {
            donIconGO.SetActive(true);
        }
        else if (playerLevelID == 2)
        {
            capoIconGO.SetActive(true);
        }
		
		UpdateAvatarImageFromURL(GetStringForKey(cellDetails, "avatar"));
	}
	
	/// <summary>
	/// Reads its own data object, not cellDetails, using the keys "Health", "Total Actions" and
	/// "Total Fights".
	/// </summary>
	public void UpdateQuickInfo(JSONObject serverData)
	{
		healthLabel.text = GetStringForKey(serverData, "Health");
		actionsLabel.text = GetStringForKey(serverData, "Total Actions");
		fightsLabel.text = GetStringForKey(serverData, "Total Fights");
	}
	
	public void UpdateAvatarImageFromURL(string imageURL)
	{
		avatarImage.mainTexture = GameManager.instance.GetImage(imageURL, this, true, "default");
	}
	
	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImage.mainTexture = tmpTexture;
	}
	
	public void AttackButtonPushed()
	{
		// Sends the player's id string to the table owner's AttackPlayerButtonPushed.
		tableOwner.SendMessage("AttackPlayerButtonPushed", GetStringForKey(cellDetails, "id"));
	}

	public override void CellClicked()
	{
		// Do in sync so we open panel as soon as possible
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "id"), true, null, gameObject, false);
	}
}
