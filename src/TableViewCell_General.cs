/*
 * Base table row whose UpdateCell stores the row's JSON, finds the GeneralTableView two levels up,
 * and fills child labels and checkboxes whose serverKey exists in the data. The two-argument
 * overload records the owner object and then calls the virtual one-argument form. A subclass that
 * overrides only the one-argument form therefore still gets tableOwner set.
 */
using UnityEngine;

public class TableViewCell_General : GeneralScript
{	
	[Header("TableViewCell_General")]
	public UILabel titleText;
	public UILabel subTitleText;
	public GameObject mainButton;
	
	[HideInInspector]
	public bool cellSelected = false;
	
	[HideInInspector]
	public string cellID = string.Empty;
	
	public GameObject tableOwner;
	protected JSONObject cellDetails;
	public GeneralTableView parentTable;
	
	public virtual void UpdateCell(JSONObject serverInfo)
	{
		cellDetails = serverInfo;
        
        if(transform.parent.transform.parent && transform.parent.transform.parent != null)
        {
		   parentTable = transform.parent.transform.parent.GetComponent<GeneralTableView>();
        }
        else
        {
            Log("TableViewCell has no parent GeneralTableView");
        }
		
		// Only direct children are scanned, and only those whose serverKey appears in the data are
		// updated.
		foreach(Transform child in transform)
		{
			GeneralLabel tmpLabel = child.GetComponent<GeneralLabel>();
			if(tmpLabel && serverInfo.keys.Contains(tmpLabel.serverKey))
			{
				string tmpString = GetStringForKey(serverInfo, tmpLabel.serverKey);
				
				tmpLabel.UpdateLabel(tmpString);
			}
		}
		
		foreach(Transform child in transform)
		{
			GeneralCheckbox tmpCheckbox = child.GetComponent<GeneralCheckbox>();
			if(tmpCheckbox && serverInfo.keys.Contains(tmpCheckbox.serverKey))
			{
				int tmpInt = GetIntegerForKey(serverInfo, tmpCheckbox.serverKey);
				
				// The checkbox is checked only when the value is exactly 1; 0, 2 or any other
				// value unchecks it.
				tmpCheckbox.UpdateCheckbox(tmpInt == 1 ? true: false);
			}
		}
	}
	
	public virtual void UpdateCell(JSONObject serverInfo, GameObject parentObj)
	{
		tableOwner = parentObj;
		
		UpdateCell(serverInfo);
	}
	
	public void SetTitle(string text)
	{
		titleText.text = text;
	}
	
	public void SetSubTitle(string text)
	{
		subTitleText.text = text;
	}
	
	public virtual void CellClicked()
	{
		Debug.Log("Cell clicked: " + cellID);
	}
    
    public virtual void MainButtonClicked()
    {
        Log("MainButtonClicked in TableViewCell_General called");
    }
}
