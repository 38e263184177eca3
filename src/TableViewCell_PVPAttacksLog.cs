/*
 * A PVP attack log row showing two players' names, the log text and both avatars. Filling is
 * deferred until the row is within the table panel's view height, and the cellLoaded flag keeps
 * each data set from being filled twice. The two avatar downloads share ImageLoaded and are told
 * apart by identifier.
 */
using UnityEngine;

public class TableViewCell_PVPAttacksLog : TableViewCell_General, IDownloadImage {

	public UITexture imageTexture;
	public UITexture imageTexture2;
	
	public UILabel title2Text;
	
	/// <summary>
	/// False while new data waits to be shown; set true once DoUpdateCell has run for it.
	/// </summary>
	private bool cellLoaded;
	
	
	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		// New data is loaded again, now or once the row comes into view.
		cellLoaded = false;
		// Example: with a view height of 800 and the table at y 0, a row at y -500 fills now,
		// while a row at -900 waits for LateUpdate.
		if (Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y+parentTable.transform.localPosition.y) {
			cellLoaded = true;
			DoUpdateCell();
		}
	}
	
	void DoUpdateCell() {
		titleText.text = GetStringForKey(cellDetails,"user_1_nickname");
		title2Text.text = GetStringForKey(cellDetails,"user_2_nickname");
		subTitleText.text = GetStringForKey(cellDetails,"text");
		// The identifiers passed here are what ImageLoaded checks.
		imageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails,"user_1_avatar"),this,true,"user_1_avatar");
		imageTexture2.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails,"user_2_avatar"),this,true,"user_2_avatar");
	}
	
	/// <summary>
	/// Polls each frame until the row is first visible, then stops until UpdateCell brings new data.
	/// </summary>
	void LateUpdate() {
		if (!cellLoaded) {
			if (Mathf.Abs(transform.localPosition.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y+parentTable.transform.localPosition.y) {
				cellLoaded = true;
				DoUpdateCell();
			}
		}
	}

	public void Avatar1Clicked()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"user_1"),true,null,gameObject);
	}
	public void Avatar2Clicked()
	{
		PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"user_2"),true,null,gameObject);
	}
	
	#region IDownloadImage implementation
	
	public void ImageLoaded (Texture2D tmpTexture, string identifier)
	{
		// Any identifier other than user_1_avatar goes to the second texture.
		if (identifier == "user_1_avatar") {
			imageTexture.mainTexture = tmpTexture;
		} else {
			imageTexture2.mainTexture = tmpTexture;
		}
	}
	
	#endregion
}
