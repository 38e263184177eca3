using UnityEngine;

/// <summary>
/// Leaderboard row that fills in text and avatar only once it lies within the panel's view height.
/// LateUpdate keeps checking until that happens, so rows further down load as they come into view.
/// </summary>
public class TableViewCell_Top : TableViewCell_General, IDownloadImage
{
	public UITexture imageTexture;
	public UILabel textBusted;
	private	bool cellLoaded;
	
	public override void UpdateCell(JSONObject detObj)
	{
		cellDetails = detObj;
		// New data is loaded again, now or once the row comes into view.
		cellLoaded = false;
		Vector3 tmp = transform.localPosition;//for some reason the y position is set when the cell is already added, not before so that we can use it at start to see if it is the one that we need to start with
		// This compares the row's own y against the view height plus the table's offset. Rows
		// outside that range stay blank here and are loaded by LateUpdate.
		if (Mathf.Abs(tmp.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y)
		{
			cellLoaded = true;
			DoUpdateCell();
		}
	}
	
	private void DoUpdateCell()
	{
		if(cellDetails.keys.Contains("name"))
		{
			titleText.text = GetStringForKey(cellDetails,"name");
		}
		else
		{
			titleText.text = GetStringForKey(cellDetails,"nickname");
		}
        var valueStr = "0";

        // Positive numbers get group separators, e.g. 1234567 becomes "1,234,567" in the current
        // culture. Otherwise the raw string is shown, so text values still display.
        if (GetIntegerForKey(cellDetails, "value") > 0)
        {
            valueStr = GetIntegerForKey(cellDetails, "value").ToString("N0");
        }
        else
        {
            valueStr = GetStringForKey(cellDetails, "value");
        }
        
        if(cellDetails.keys.Contains("header"))
		{
			subTitleText.text = GetStringForKey(cellDetails, "header") + valueStr;
		}
		else if(cellDetails.keys.Contains("title"))
		{
			subTitleText.text = GetStringForKey(cellDetails, "title")+" "+valueStr;
		}
		else if(cellDetails.keys.Contains("added_date"))
		{
			subTitleText.text = GetStringForKey(cellDetails,"added_date");
		}
		
		// Turns JSON-escaped slashes back into plain ones. If none of the keys above exist, the
		// label keeps its previous text and only this runs.
		subTitleText.text = subTitleText.text.Replace("\\/","/");

		if(textBusted != null)
		{
			if(GetIntegerForKey(cellDetails,"busted") == 1)
			{
				textBusted.gameObject.SetActive(true);
			}
			else
			{
				textBusted.gameObject.SetActive(false);
			}
		}

		imageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails,"avatar"),this,true);
	}
	
	void LateUpdate()
	{
		// cellLoaded stops this from loading the same data more than once; UpdateCell clears it
		// for new data.
		if(!cellLoaded)
		{
			Vector3 tmp = transform.localPosition;//for some reason the y position is set when the cell is already added, not before so that we can use it at start to see if it is the one that we need to start with
			if (Mathf.Abs(tmp.y) < parentTable.GetComponent<UIPanel>().GetViewSize().y + parentTable.transform.localPosition.y)
			{
				cellLoaded = true;
				DoUpdateCell();
			}
		}
	}
	
	public override void CellClicked()
	{
		// Key order sets priority. A row with both a user id and crew_id opens the player profile.
		// A row with none of these keys does nothing.
		if(cellDetails.keys.Contains("player_id"))//is it a user??
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"player_id"),true,null,gameObject);
		}
		else if(cellDetails.keys.Contains("users_id"))//is it a user??
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"users_id"),true,null,gameObject);
		}
		else if(cellDetails.keys.Contains("user_id"))//is it a user??
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(cellDetails,"user_id"),true,null,gameObject);
		}
		else if(cellDetails.keys.Contains("crew_id"))//it's a crew
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCrewProfile, GetStringForKey(cellDetails,"crew_id"),true);
		}
		else if(cellDetails.keys.Contains("cartel_id"))//it's a cartel
		{
			PanelsManager.instance.ShowPanel(PanelType.PanelTypeCartelProfile, GetStringForKey(cellDetails,"cartel_id"),true);
		}
	}

	/// <summary>
	/// Replaces whatever GetImage returned once the avatar arrives.
	/// </summary>
	public void ImageLoaded(Texture2D tmpTexture,string identifier)
	{
		imageTexture.mainTexture = tmpTexture;
	}
}
