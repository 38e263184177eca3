using UnityEngine;

/// <summary>
/// Marks a UIToggle that shows the reply field named by serverKey (1 checks it).
/// </summary>
public class GeneralCheckbox : MonoBehaviour
{
	public string serverKey;

	public void UpdateCheckbox(bool isChecked)
	{
		GetComponent<UIToggle>().value = isChecked;
	}
}
