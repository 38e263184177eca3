using UnityEngine;

/// <summary>
/// A badge with a count, such as unread news: hidden when the count is 0.
/// </summary>
public class NotificationsNo : MonoBehaviour
{
	public UILabel numberLabel;

	public void UpdateWithNo(int number)
	{
		numberLabel.text = number.ToString();
		gameObject.SetActive(number > 0);
	}
}
