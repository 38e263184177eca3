/*
 * Shows a block's details, taking the title from "name". Each child of valuesGroup that carries a
 * GeneralLabel is filled with the server value under that label's serverKey. ShowOwnerDetails
 * later reads the stored data to open the owner's profile.
 */
using UnityEngine;

public class HoodDetailsPopup : GeneralPopup 
{
	public UILabel titleLabel;

	public GameObject valuesGroup;
	
	public override PopupType GetPopupType()
	{
		return(PopupType.PopupTypeHoodBlockDetails);
	}

	public override void UpdatePopup(JSONObject serverInfo)
	{
		popupReceivedData = serverInfo;

		//Show values
		titleLabel.text = GetStringForKey(serverInfo, "name").Replace("\\/", "/");

		GeneralLabel generalLabel;

		// Children without a GeneralLabel, or whose key is absent from the data, keep their
		// current text.
		foreach(Transform t in valuesGroup.transform)
		{
			generalLabel = t.GetComponent<GeneralLabel>();

			if(generalLabel)
			{
				if(serverInfo.keys.Contains(generalLabel.serverKey))
				{
					string labelValue = GetStringForKey(serverInfo, generalLabel.serverKey);

					generalLabel.UpdateLabel(labelValue);
				}
		}
	}
	}

	public void ShowOwnerDetails()
	{
		// An owner_id of zero or below does nothing and leaves the popup open. The user's own id
		// opens MyProfile, and any other id opens the other-player profile with the id as a
		// string.
		if(GetIntegerForKey(popupReceivedData, "owner_id") > 0)
		{
			if(GetIntegerForKey(popupReceivedData, "owner_id") == UserManager.instance.GetUserID())
			{
				PanelsManager.instance.ShowPanel(PanelType.PanelTypeMyProfile);
			}
			else
			{
				PanelsManager.instance.ShowPanel(PanelType.PanelTypeOtherPlayerProfile, GetStringForKey(popupReceivedData, "owner_id"));
			}

			HidePopup();
	}
}
}
