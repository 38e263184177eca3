using UnityEngine;

/// <summary>
/// Base of every panel that PanelsManager shows. PanelsManager delivers the panel's data through
/// SendMessage("UpdateServerInfo", …) with a string, a JSONObject or the back-button flag.
/// </summary>
public class GeneralPanel : GeneralScript
{
	// The object that opened this panel, when the opener passed one.
	public GameObject sender;

	#region PANEL INFO
	public virtual PanelType GetPanelType()
	{
		return default(PanelType);
	}

	public virtual string GetPanelTitle()
	{
		return string.Empty;
	}
	#endregion

	#region SERVER INFO
	// The bool and JSONObject forms have no default here: the overrides give "= false" / "= null",
	// and a no-argument call must bind to the override's own default (see FormOrJoinCrew).
	public virtual void UpdateServerInfo(bool isBackBtn)
	{
	}

	public virtual void UpdateServerInfo(string data)
	{
	}

	public virtual void UpdateServerInfo(JSONObject jsonData)
	{
	}

	// Fills every GeneralLabel under the panel (inactive ones too) whose serverKey the object has.
	public virtual void UpdatePanel(JSONObject serverInfo)
	{
		foreach (GeneralLabel label in GetComponentsInChildren<GeneralLabel>(true)) {
			if (serverInfo.keys.Contains(label.serverKey))
				label.UpdateLabel(GetStringForKey(serverInfo, label.serverKey));
		}
	}
	#endregion
}
