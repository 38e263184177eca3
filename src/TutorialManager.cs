using UnityEngine;

/// <summary>
/// Ends the tutorial for the player: the server is told to stop sending tutorial steps, and the
/// tutorial popup is closed once it agrees.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance = null;

	void Awake()
	{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(transform.gameObject);

		DontDestroyOnLoad(this.gameObject);
	}

	#region TUTORIAL
	public void SkipTutorial()
	{
		ServerManager.instance.DoRequest(gameObject, "MTutorial", "skip_tutorial", null);
	}

	public void MTutorial_skip_tutorial(JSONObject serverData)
	{
		// Only the open tutorial popups are found, since inactive ones are left out.
		foreach (TutorialPopup popup in PanelsManager.instance.popupsParent.GetComponentsInChildren<TutorialPopup>()) {
			popup.gameObject.SetActive(false);
		}
	}
	#endregion
}
