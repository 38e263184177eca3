// Runs the game as the host does: a fresh machine (its own saved preferences and server memory), the scene, the
// game server stand-in on loopback, and typed lines.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestGame : IDisposable
{
	public GameHost host;
	readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public TestGame() : this(null) { }

	/// <summary>A new machine; answers overrides "Class.event" answer files with the given texts.</summary>
	public TestGame(params (string file, string text)[] answers)
	{
		Directory.CreateDirectory(dir);
		string answersDir = Path.Combine(dir, "answers");
		Directory.CreateDirectory(answersDir);
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "answers")))
			File.Copy(f, Path.Combine(answersDir, Path.GetFileName(f)));
		foreach (var a in answers ?? new (string, string)[0])
			File.WriteAllText(Path.Combine(answersDir, a.file + ".json"), a.text);
		UnityEngine.Debug.output = null;
		UnityEngine.Debug.messages.Clear();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PlayerPrefs.filePath = Path.Combine(dir, "prefs.json");
		PlayerPrefs.Reload();
		Environment.SetEnvironmentVariable("GAME_SERVER_MEMORY", Path.Combine(dir, "memory.json"));
		host = GameHost.Start(answersDir);
	}

	/// <summary>Runs typed lines; fails on a line the host can't run.</summary>
	public string Do(params string[] lines)
	{
		foreach (string line in lines)
			Assert.Null(host.Do(line));
		return host.Screen();
	}

	/// <summary>Changes the answer to "Class.event" from now on.</summary>
	public void Answer(string classEvent, string text)
	{
		File.WriteAllText(Path.Combine(dir, "answers", classEvent + ".json"), text);
	}

	/// <summary>A second start on the same machine.</summary>
	public void Restart()
	{
		host.Stop();
		PlayerPrefs.Reload();
		host = GameHost.Start(Path.Combine(dir, "answers"));
	}

	public GameServer.Request Sent(string classEvent)
	{
		return host.server.Requests.LastOrDefault(r => r.Class + "/" + r.Event == classEvent);
	}

	public T Active<T>() where T : Component { return (T)host.Find(typeof(T).Name); }

	public void Dispose()
	{
		host.Stop();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
