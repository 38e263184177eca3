/*
 * Fills a scrolling text label from the server. For type "help" it requests the named page from
 * MHelp_Unity; otherwise, if the data has a class field, it requests that class and event with
 * Class_Event_done as the callback. Replies are unescaped into the label and the scroll view's y
 * is reset. After 0.1 s the scroll bar slides from 0.3 to 0 over 0.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebViewPopup : GeneralPopup {
	public UIScrollView mainScrollView;
	public UILabel mainLabel;
	public UISlider mainScrollBar;

	public override PopupType GetPopupType() {
		return PopupType.PopupTypeWebView;
	}

	public override void UpdatePopup(JSONObject data) {
		mainLabel.text = string.Empty;

		string checkStr = GetStringForKey(data, "type");

		if (checkStr == "help") {
			var requestDictionary = new Dictionary<string, string>();
			requestDictionary.Add("page", GetStringForKey(data, "page"));

			ServerManager.instance.DoRequest(this.gameObject, "MHelp_Unity", "get_help_for_page", requestDictionary, string.Empty, true);
		} else {
			if (data.HasField("class")) {
				ServerManager.instance.DoRequest(this.gameObject, GetStringForKey(data, "class"), GetStringForKey(data, "event"), null, "Class_Event_done", true);
			}
		}
	}

	public void MHelp_Unity_get_help_for_page(JSONObject serverData) {
		UpdateText(GetStringForKey(serverData, "html"));
	}

	public void Class_Event_done(JSONObject serverData) {
		UpdateText(GetStringForKey(serverData, "text"));
	}

	void UpdateText(string mainText) {
		mainText = mainText.Replace("\\\\", "\\").Replace("\\n", "\n").Replace("\\t", "").Replace("\\/", "/");
		mainLabel.text = mainText;

		mainScrollView.transform.position = new Vector3(mainScrollView.transform.position.x, 0f, mainScrollView.transform.position.z);

		Invoke("ScrollUp", 0.1f);
	}

	void ScrollUp() {
		StartCoroutine(ScrollUpLerp(0.3f, 0f, 0.3f));
	}

	IEnumerator ScrollUpLerp(float start, float finish, float time) {
		float elapsedTime = 0f;

		while (elapsedTime < time) {
			// Example: 0.15 s into the 0.3 s run, the value is Lerp(0.3, 0, 0.5) = 0.15.
			mainScrollBar.Set(Mathf.Lerp(start, finish, (elapsedTime/time)), true);

			elapsedTime += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// This string overload writes the text directly, with no server request and no scroll reset.
	/// </summary>
	public override void UpdatePopup(string textStr) {
		mainLabel.text = textStr.Replace("\\n", "\n").Replace("\\t", "").Replace("\\/", "/");
	}
}
