/*
 * Slides a tutorial text panel in and out horizontally. Start sets the panel's shown x from the
 * screen's aspect ratio and configures the tween to slide 300 units right to hide it. UpdatePopup
 * fills the text, sizes its collider and reopens the panel if it is hidden, while OKButtonPressed
 * toggles between shown and hidden.
 */
using UnityEngine;

public class TutorialPopup : GeneralPopup {

	public GameObject titleLbl, textLbl, OKButton;
	public UISlider textLblScrollBar;
	private bool tutorialHidden;

	void Start() {
		GeneralScript.Log("SCREEN WIDTH: " + Screen.width);

		float slideDistance = 300f;
		int shownX = 0;

		float ratio = (float) Screen.width / (float) Screen.height;

		if (ratio > 0.6f) {
			// Example: 768×1024 gives a ratio of 0.75, so shownX = (0.75 − 0.56) × 290 ≈ 55; a
			// ratio of 0.6 or less keeps shownX at 0.
			shownX = (int)((ratio - 0.56f) * 290f);
		}

		GeneralScript.Log("DIFF WIDTH: " + shownX);

		GetComponent<TweenPosition>().from = new Vector3(shownX, transform.position.y, transform.position.z);
		GetComponent<TweenPosition>().to = new Vector3(shownX + slideDistance, transform.position.y, transform.position.z);

		GetComponent<TweenPosition>().PlayReverse();
	}

	public override PopupType GetPopupType() {
		return PopupType.PopupTypeTutorial;
	}

	public override void UpdatePopup(JSONObject data) {
		// The \n and \t sequences become real line breaks and tabs before any remaining backslash
		// is removed; in the other order they would turn into a plain n and t.
		textLbl.GetComponent<UILabel>().text = GetStringForKey(data, "text").Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\", "");

		textLbl.GetComponent<BoxCollider2D>().size = new Vector2(textLbl.GetComponent<BoxCollider2D>().size.x, textLbl.GetComponent<UILabel>().height);

		Invoke("ScrollUp", 0.5f);

		if (tutorialHidden) {
			OKButtonPressed();
		}
	}

	private void ScrollUp() {
		textLblScrollBar.Set(0f, true);
	}

	public void SkipTutorial() {
		TutorialManager.instance.SkipTutorial();
	}

	public void OKButtonPressed() {
		if (tutorialHidden) {
			GetComponent<TweenPosition>().PlayReverse();
		} else {
			GetComponent<TweenPosition>().PlayForward();
		}

		tutorialHidden = !tutorialHidden;
	}
}
