// The host's running game: the game server stand-in, the scene, the typed lines and the printed screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class GameHost
{
	public GameServer server;
	public GameObject root;
	/// <summary>
	/// Counts the Debug.messages entries Screen has already read, so each log line is considered
	/// once.
	/// </summary>
	int logSeen;

	/// <summary>Starts the server stand-in on loopback, points the game at it, builds the scene and runs it until idle.</summary>
	public static GameHost Start(string answersDir)
	{
		var host = new GameHost();
		// The device's money format: "C0" shows $, like the game's own "$" texts, on every machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
		EngineLoop.Reset();
		host.server = new GameServer(answersDir, TORVONO.API.encodingStr);
		host.server.Start();
		GeneralScript.API_BASE_URL = host.server.Url;
		host.root = Scene.Build();
		// Lets start-up frames and replies settle, so the first Screen shows a finished state.
		EngineLoop.RunUntilIdle();
		return host;
	}

	public void Stop()
	{
		server.Stop();
	}

	/// <summary>Runs one typed line, then frames until nothing is pending; returns an error text or null.</summary>
	public string Do(string line)
	{
		string error;
		try {
			error = Run(Tokens(line));
		} catch (TargetInvocationException e) {
			error = e.InnerException.GetType().Name + ": " + e.InnerException.Message;
			UnityEngine.Debug.LogException(e.InnerException);
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException) {
			error = "can't read the line: " + e.Message;
		}
		// Frames run even after an error, so effects that were already started still finish.
		EngineLoop.RunUntilIdle();
		return error;
	}

	string Run(List<string> words)
	{
		switch (words[0]) {
		case "call": {
			string[] target = words[1].Split('.');
			Component c = Find(target[0]);
			if (c == null)
				return "no active " + target[0];
			List<string> args = words.Skip(2).ToList();
			// Takes the first public method with that name whose parameter count fits. Overloads
			// that both fit the count are not told apart.
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == target[1] && Fits(x, args.Count));
			if (m == null)
				return "no method " + words[1] + " taking " + args.Count + " arguments";
			ParameterInfo[] ps = m.GetParameters();
			// Missing trailing arguments take their defaults. For Foo(int a, string b = "x") and
			// "call T.Foo 5", the values are [5, "x"].
			object[] values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			m.Invoke(c, values);
			return null;
		}
		case "type": {
			string[] target = words[1].Split('.');
			Component c = Find(target[0]);
			if (c == null)
				return "no active " + target[0];
			// the widget in that field, or on the child object of that name
			FieldInfo f = c.GetType().GetField(target[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A field named target[1] wins. Child widgets are searched only when no such field
			// exists, and a null field value falls through to the error.
			object widget = f != null ? f.GetValue(c) : c.GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(w => w.name == target[1] && (w is UIInput || w is UISlider || w is UIToggle));
			string text = string.Join(" ", words.Skip(2));
			if (widget is UIInput input)
				input.value = text;
			else if (widget is UISlider slider && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float position))
				slider.value = position;
			else if (widget is UIToggle toggle && bool.TryParse(text, out bool on))
				toggle.value = on;
			else
				return "no input, slider (0 to 1) or toggle (true or false) " + words[1];
			return null;
		}
		case "network":
			// Only "off" cuts the network; any other word, or none, restores it.
			Application.internetReachability = words.Count > 1 && words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			return null;
		case "swipe":
			// A press at x 100, then a release half a screen width to the right, one frame each.
			// With a width of 1080, the release is at x 640.
			Input.FeedMouse(true, new Vector3(100, 900));
			EngineLoop.RunFrame();
			Input.FeedMouse(false, new Vector3(100 + UnityEngine.Screen.width / 2, 900));
			EngineLoop.RunFrame();
			return null;
		case "wait":
			// Parsed with the invariant culture, so "0.5" reads the same under any culture.
			EngineLoop.Advance(float.Parse(words[1], CultureInfo.InvariantCulture));
			return null;
		}
		return "unknown line: " + words[0];
	}

	static bool Fits(MethodInfo m, int count)
	{
		ParameterInfo[] ps = m.GetParameters();
		// The count must cover every required parameter and not exceed them all. For (a, b = 1), a
		// count of 1 or 2 fits, but 0 or 3 does not.
		return count <= ps.Length && ps.Count(p => !p.IsOptional) <= count;
	}

	static object Convert(string text, System.Type type)
	{
		if (type == typeof(string))
			return text;
		if (type.IsEnum)
			return Enum.Parse(type, text.Substring(text.LastIndexOf('.') + 1));
		if (type == typeof(GameObject))
			return null;
		if (type == typeof(JSONObject))
			return new JSONObject(text.Replace('\'', '"'));
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static List<string> Tokens(string line)
	{
		var words = new List<string>();
		var word = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char ch in line) {
			// Quote marks are dropped and toggle grouping. A bare "" still yields an empty word
			// because any is set.
			if (ch == '"') {
				quoted = !quoted;
				any = true;
			} else if (ch == ' ' && !quoted) {
				if (any)
					words.Add(word.ToString());
				word.Clear();
				any = false;
			} else {
				word.Append(ch);
				any = true;
			}
		}
		if (any)
			words.Add(word.ToString());
		return words;
	}

	/// <summary>The active component of that type; "Type#n" picks the n-th active one.</summary>
	public Component Find(string name)
	{
		int n = 1;
		int hash = name.IndexOf('#');
		if (hash >= 0) {
			// For "Type#2", n is 2, so one match is skipped.
			n = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		// Matches the exact type or any base type by name, in hierarchy order, among active
		// components only.
		return root.GetComponentsInChildren<Component>().Where(c => c.GetType().Name == name || Is(c.GetType(), name)).Skip(n - 1).FirstOrDefault();
	}

	static bool Is(System.Type t, string name)
	{
		for (; t != null; t = t.BaseType)
			if (t.Name == name)
				return true;
		return false;
	}

	/// <summary>The header's labels, the visible panel's title and its active labels, the open popups' labels, and new log lines worth seeing.</summary>
	public string Screen()
	{
		var s = new StringBuilder();
		// Unity's bool test on an Object is false for null and for destroyed objects.
		if (GameManager.instance && GameManager.instance.headerPanel)
			s.AppendLine("[header] " + Labels(GameManager.instance.headerPanel.gameObject, " | "));
		GameObject panel = PanelsManager.instance ? PanelsManager.instance.GetActivePanelObject() : null;
		if (PanelsManager.instance && PanelsManager.instance.annoucementPanel.gameObject.activeInHierarchy)
			s.AppendLine("[banners] " + PanelsManager.instance.annoucementPanel.bannerLabel.text.Replace("\n", " | "));
		if (panel && panel.activeInHierarchy) {
			s.AppendLine("[panel " + panel.name + "] " + panel.GetComponent<GeneralPanel>().GetPanelTitle());
			s.AppendLine("  " + Labels(panel, "\n  ") + Shown(panel));
		}
		if (PanelsManager.instance)
			foreach (GeneralPopup popup in PanelsManager.instance.popupsParent.GetComponentsInChildren<GeneralPopup>())
				s.AppendLine("[popup " + popup.name + "]\n  " + Labels(popup.gameObject, "\n  ") + Shown(popup.gameObject));
		List<string> log;
		lock (UnityEngine.Debug.messages)
			log = UnityEngine.Debug.messages.Skip(logSeen).ToList();
		logSeen += log.Count;
		foreach (string line in log)
			if (line.StartsWith("OpenURL") || line.StartsWith("LocalNotification") || line.StartsWith("Error") || line.StartsWith("Exception"))
				s.AppendLine("[log] " + line.Split('\n')[0]);
		return s.ToString().TrimEnd();
	}

	/// <summary>The sprites the game has named and the buttons it has disabled, each on a line of its own.</summary>
	static string Shown(GameObject go)
	{
		// Lists a sprite only when it has a name and lies inside every clipping panel above it.
		string sprites = string.Join(" | ", go.GetComponentsInChildren<UISprite>().Where(x => !string.IsNullOrEmpty(x.spriteName) && Unclipped(x)).Select(x => x.name + ": " + x.spriteName));
		string disabled = string.Join(", ", go.GetComponentsInChildren<UIButton>().Where(b => !b.isEnabled).Select(b => b.name));
		return (sprites.Length > 0 ? "\n  [sprites] " + sprites : "") + (disabled.Length > 0 ? "\n  [disabled] " + disabled : "");
	}

	/// <summary>False for a widget outside the clip region of a panel above it (such as a reel's hidden symbols).</summary>
	static bool Unclipped(UIWidget w)
	{
		for (Transform t = w.transform.parent; t != null; t = t.parent) {
			UIPanel panel = t.GetComponent<UIPanel>();
			// Panels with no clip width (z of zero or less) don't clip and are skipped.
			if (panel == null || panel.baseClipRegion.z <= 0)
				continue;
			Vector3 d = w.transform.position - t.position;
			// The offset is compared against half the clip size. With a clip x of 0, z of 200 and
			// no offset, a widget 120 to the right gives 120 >= 100, so it is clipped.
			if (Math.Abs(d.x - panel.baseClipRegion.x - panel.clipOffset.x) >= panel.baseClipRegion.z / 2 || Math.Abs(d.y - panel.baseClipRegion.y - panel.clipOffset.y) >= panel.baseClipRegion.w / 2)
				return false;
		}
		return true;
	}

	static string Labels(GameObject go, string separator)
	{
		// Newlines inside a label become spaces, so each label stays on one line.
		return string.Join(separator, go.GetComponentsInChildren<UILabel>().Where(l => !string.IsNullOrEmpty(l.text)).Select(l => l.name + ": " + l.text.Replace("\n", " ")));
	}
}
