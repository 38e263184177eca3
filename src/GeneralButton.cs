using UnityEngine;

/// <summary>
/// A button built from a server entry {id, title}. A click sends "ButtonClicked" with the entry's
/// id to the sender object.
/// </summary>
public class GeneralButton : GeneralScript
{
	// Free text a popup stores on its button to remember the button's action.
	public string extraID = string.Empty;

	protected JSONObject buttonDetails;
	protected GameObject senderObj;

	public void SetDetails(JSONObject details)
	{
		buttonDetails = details;
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
			label.text = GetStringForKey(details, "title");
	}

	public void SetSender(GameObject newSender)
	{
		senderObj = newSender;
	}

	public virtual void ButtonClicked()
	{
		if (senderObj != null)
			senderObj.SendMessage("ButtonClicked", GetStringForKey(buttonDetails, "id"), SendMessageOptions.DontRequireReceiver);
	}
}
