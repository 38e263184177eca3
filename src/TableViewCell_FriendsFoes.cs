/// <summary>
/// Friend/foe row whose checkbox adds or removes the row's id in the parent panel, and whose click
/// opens that player's profile with this row as sender.
/// </summary>
public class TableViewCell_FriendsFoes : TableViewCell_Top
{	
	public People_FriendsFoes_Panel parentPanel;
	public UIToggle checkBox;
	
	public void UpdateQuickInfo(JSONObject serverData)
	{
		subTitleText.text = "Health: " + GetStringForKey(serverData, "Health");
	}
	
	public void CheckBoxClicked()
	{
		if(checkBox.value)
		{
			parentPanel.AddID(GetStringForKey(cellDetails, "id"));
		}
		else
		{
			parentPanel.RemoveID(GetStringForKey(cellDetails, "id"));
		}
	}
	
	public override void CellClicked()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails, "id"), sender: this.gameObject);
	}
}
