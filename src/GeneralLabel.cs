using UnityEngine;

/// <summary>
/// Marks a UILabel that shows the reply field named by serverKey (see GeneralPanel.UpdatePanel).
/// </summary>
public class GeneralLabel : MonoBehaviour
{
	public string serverKey;

	public void UpdateLabel(string text)
	{
		GetComponent<UILabel>().text = text;
	}
}
