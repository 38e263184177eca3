using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Base of every game script: reads server replies (JSONObject), converts values, and holds the
/// small UI and device helpers that panels, popups and cells share.
/// </summary>
public class GeneralScript : MonoBehaviour
{
	#region SETTINGS
	// The game server's address; the environment variable GAME_SERVER_URL overrides the default.
	public static string API_BASE_URL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://localhost:8080/";
	public const string BUILD_VER = "1";
	// PlayerPrefs key of the device identity.
	const string kUniqIDKey = "uniqID";
	#endregion

	#region JSON READING
	// Raw text of a value: a string as sent (escapes kept), any other value serialised; "" when
	// the key or the object is missing or the value is null.
	public string GetStringForKey(JSONObject obj, string key)
	{
		JSONObject field = obj == null ? null : obj.GetField(key);
		if (field == null || field.type == JSONObject.Type.NULL)
			return string.Empty;
		if (field.type == JSONObject.Type.STRING)
			return field.str;
		return field.ToString();
	}

	public int GetIntegerForKey(JSONObject obj, string key)
	{
		JSONObject field = obj == null ? null : obj.GetField(key);
		if (field == null)
			return 0;
		if (field.type == JSONObject.Type.NUMBER)
			return (int)field.n;
		if (field.type == JSONObject.Type.BOOL)
			return field.b ? 1 : 0;
		return (int)StringToDouble(GetStringForKey(obj, key));
	}

	public double GetDoubleForKey(JSONObject obj, string key)
	{
		JSONObject field = obj == null ? null : obj.GetField(key);
		if (field != null && field.type == JSONObject.Type.NUMBER)
			return (double)field.n;
		return StringToDouble(GetStringForKey(obj, key));
	}

	public float GetFloatForKey(JSONObject obj, string key)
	{
		return (float)GetDoubleForKey(obj, key);
	}

	// true for a JSON true, a non-zero number, or the text "1" / "true".
	public bool GetBoolForKey(JSONObject obj, string key)
	{
		JSONObject field = obj == null ? null : obj.GetField(key);
		if (field != null && field.type == JSONObject.Type.BOOL)
			return field.b;
		string text = GetStringForKey(obj, key);
		return text == "true" || StringToDouble(text) != 0;
	}

	public ArrayList GetArrayForKey(JSONObject obj, string key)
	{
		return new ArrayList(GetListForKey(obj, key));
	}

	// The field's own list (so changes reach the object), or an empty list when missing.
	public List<JSONObject> GetListForKey(JSONObject obj, string key)
	{
		JSONObject field = obj == null ? null : obj.GetField(key);
		if (field == null || field.list == null)
			return new List<JSONObject>();
		return field.list;
	}

	// The rows whose key holds the value, e.g. ("accepted", "1").
	public List<JSONObject> GetListFromListForKeyValue(List<JSONObject> list, string key, string value)
	{
		List<JSONObject> result = new List<JSONObject>();
		if (list == null)
			return result;
		foreach (JSONObject row in list) {
			if (GetStringForKey(row, key) == value)
				result.Add(row);
		}
		return result;
	}

	public Dictionary<string, JSONObject> GetDictionaryForKey(JSONObject obj, string key)
	{
		Dictionary<string, JSONObject> result = new Dictionary<string, JSONObject>();
		JSONObject field = obj == null ? null : obj.GetField(key);
		if (field == null || field.keys == null)
			return result;
		for (int i = 0; i < field.keys.Count; i++)
			result[field.keys[i]] = field.list[i];
		return result;
	}

	public Dictionary<string, string> GetStringDictionaryForKey(JSONObject obj, string key)
	{
		return ConvertJSONToStringDictionary(obj == null ? null : obj.GetField(key));
	}

	public Dictionary<string, string> ConvertJSONToStringDictionary(JSONObject obj)
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		if (obj == null || obj.keys == null)
			return result;
		foreach (string fieldKey in obj.keys)
			result[fieldKey] = GetStringForKey(obj, fieldKey);
		return result;
	}

	public JSONObject ConvertListOfJSONObjectsToJSONArray(List<JSONObject> list)
	{
		JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
		foreach (JSONObject item in list)
			array.Add(item);
		return array;
	}

	public int[] GetIntArrayFromArrayList(ArrayList list)
	{
		int[] result = new int[list.Count];
		for (int i = 0; i < list.Count; i++) {
			JSONObject item = (JSONObject)list[i];
			result[i] = item.type == JSONObject.Type.NUMBER ? (int)item.n : StringToInt(item.str);
		}
		return result;
	}
	#endregion

	#region CONVERSIONS
	// Text that is not a number ("" included) gives 0; "-1" gives -1.
	public int StringToInt(string text)
	{
		int value;
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public double StringToDouble(string text)
	{
		double value;
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public bool IsNullOrEmpty(string text)
	{
		return string.IsNullOrEmpty(text);
	}

	// e.g. "1d 02:03:04", or "02:03:04" under a day.
	public string ToReadableString(TimeSpan span)
	{
		string time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
		return span.Days > 0 ? span.Days + "d " + time : time;
	}

	public string Md5Sum(string text)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}

	public static string Base64Encode(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	public static string Base64Decode(string text)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}
	#endregion

	#region LOG AND TEXT
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	// The localised text when the language manager has one, else the text itself.
	public string Translate(string text)
	{
		if (SmartLocalization.LanguageManager.HasInstance) {
			string localized = SmartLocalization.LanguageManager.Instance.GetTextValue(text);
			if (!string.IsNullOrEmpty(localized))
				return localized;
		}
		return text;
	}
	#endregion

	#region DEVICE
	// The device identity: made once from a new Guid and kept in PlayerPrefs.
	public string GetUniqID()
	{
		if (!PlayerPrefs.HasKey(kUniqIDKey)) {
			PlayerPrefs.SetString(kUniqIDKey, Guid.NewGuid().ToString("N"));
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetString(kUniqIDKey);
	}

	public void SendEmail(string to, string subject, string body)
	{
		Application.OpenURL("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
	}
	#endregion

	#region UI
	public void DisableButton(UIButton button)
	{
		button.isEnabled = false;
	}

	public void EnableButton(UIButton button)
	{
		button.isEnabled = true;
	}

	// Top menu buttons show their state by sprite: the normal one, or the pressed one when chosen.
	public void EnableTopMenuButton(UIButton button, string spriteName)
	{
		button.isEnabled = true;
		button.normalSprite = spriteName;
	}

	public void SetPushStateForButton(UIButton button, string spriteName)
	{
		button.normalSprite = spriteName;
	}

	public void UpdateAssignmentStatusLabel(UILabel label, string status)
	{
		label.text = status;
	}
	#endregion
}
