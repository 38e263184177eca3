/*
 * A selectable player row with an avatar. Each update registers the cell with the table owner, a
 * push reports the cell's id through "CellSelected", and the table then calls
 * UpdateCellSelectedStateForID to set the checkmark.
 */
using UnityEngine;

public class TableViewCell_PlayerListType1 : TableViewCell_General, IDownloadImage
{
	[Header("TableViewCell_PlayerListType1")]
	public UITexture avatarImageTexture;
	public UISprite checkmarkSprite;

	private void Awake()
	{
		// Every cell starts unselected with its checkmark hidden.
		checkmarkSprite.gameObject.SetActive(false);
		cellSelected = false;
	}

	public override void UpdateCell(JSONObject serverInfo, GameObject tableDelegate)
	{
		base.UpdateCell(serverInfo, tableDelegate);
		cellID = GetStringForKey(cellDetails, "id");
		UpdateIcons();
		
		tableOwner.gameObject.SendMessage("RegisterCell", this.gameObject);
	}

	private void UpdateIcons()
	{
		string imageName = GetStringForKey(cellDetails, "avatar");

		avatarImageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, true, "default");
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		avatarImageTexture.mainTexture = tmpTexture;
	}

	public void CellHasBeenPushed()
	{
		tableOwner.gameObject.SendMessage("CellSelected", cellID);
	}

	public void UpdateCellSelectedStateForID(string tmpID)
	{
		// Toggles by id. A matching id on an unselected cell selects it; a matching id on a
		// selected cell deselects it; any other id deselects the cell.
		if (cellID.Equals(tmpID) && !cellSelected)
		{
			checkmarkSprite.gameObject.SetActive(true);
			cellSelected = true;
		}
		else
		{
			checkmarkSprite.gameObject.SetActive(false);
			cellSelected = false;
		}
	}
}
