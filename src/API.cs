using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace TORVONO
{
	/// <summary>
	/// Posts a form to the game server. The reply text goes to the target by SendMessage under the
	/// given callback name, or to its "WWWError" method when the request fails.
	/// </summary>
	public class API
	{
		/// <summary>
		/// "both": replies come encoded the way ServerManager.ServerCallback decodes them.
		/// </summary>
		public static string encodingStr = "both";

		/// <summary>
		/// How long PostSynchronous waits for the reply, in milliseconds.
		/// </summary>
		private const int SYNC_TIMEOUT_MS = 10000;

		public static void Post(GameObject target, string url, Dictionary<string, string> form, string callbackName)
		{
			target.GetComponent<MonoBehaviour>().StartCoroutine(PostRoutine(target, url, form, callbackName));
		}

		/// <summary>
		/// Blocks until the reply arrives or the timeout passes. With no callback name the reply is
		/// dropped.
		/// </summary>
		public static void PostSynchronous(GameObject target, string url, Dictionary<string, string> form, string callbackName)
		{
			WWW www = NewRequest(url, form);
			int waited = 0;
			while (!www.isDone && waited < SYNC_TIMEOUT_MS) {
				Thread.Sleep(10);
				waited += 10;
			}
			if (www.isDone && !string.IsNullOrEmpty(callbackName)) {
				Reply(target, www, callbackName);
			}
		}

		#region PRIVATE
		private static IEnumerator PostRoutine(GameObject target, string url, Dictionary<string, string> form, string callbackName)
		{
			WWW www = NewRequest(url, form);
			yield return www;
			Reply(target, www, callbackName);
		}

		private static WWW NewRequest(string url, Dictionary<string, string> form)
		{
			WWWForm wwwForm = new WWWForm();
			foreach (KeyValuePair<string, string> pair in form) {
				wwwForm.AddField(pair.Key, pair.Value);
			}
			return new WWW(string.IsNullOrEmpty(url) ? GeneralScript.API_BASE_URL : url, wwwForm);
		}

		private static void Reply(GameObject target, WWW www, string callbackName)
		{
			if (!string.IsNullOrEmpty(www.error)) {
				target.SendMessage("WWWError", www.error, SendMessageOptions.DontRequireReceiver);
			} else {
				target.SendMessage(callbackName, www.text, SendMessageOptions.DontRequireReceiver);
			}
		}
		#endregion
	}
}
