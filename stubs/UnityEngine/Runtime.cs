// Stand-in for the Unity engine's runtime services: time, log, application, screen, input, device info and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)EngineLoop.now; } }
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		/// <summary>Every message logged, newest last; the host and the tests read and clear it.</summary>
		public static readonly List<string> messages = new List<string>();
		/// <summary>Where messages are also written (none when null).</summary>
		public static TextWriter output = Console.Error;

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			lock (messages)
				messages.Add(line);
			output?.WriteLine(line);
		}

		public static void Log(object message) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string version = "1.0";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>A test may set it to NotReachable.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Touches and mouse fed by the host; button edges last one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		static bool mouseDown, mouseUp;

		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		/// <summary>Presses (down) or releases the mouse at a point, for the next frame.</summary>
		public static void FeedMouse(bool down, Vector3 position)
		{
			mousePosition = position;
			mouseDown = down;
			mouseUp = !down;
		}

		internal static void EndFrame() { mouseDown = mouseUp = false; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Host"; } }
	}

	/// <summary>Kept in the JSON file that PLAYERPREFS_FILE names (else playerprefs.json beside the program).</summary>
	public static class PlayerPrefs
	{
		public static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null)
					values = File.Exists(filePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		/// <summary>Reads the file again at the next use (a new start).</summary>
		public static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void Save() { File.WriteAllText(filePath, JsonSerializer.Serialize(Values)); }
	}
}
