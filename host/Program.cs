// The start: plays the part that Unity plays for this game. Starts the game server stand-in, builds the scene,
// then reads typed lines from standard input, one action a line, and prints the screen after each.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		UnityEngine.Debug.output = null;
		GameHost host = GameHost.Start(null);
		Console.WriteLine(host.Screen());
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			string error = host.Do(line);
			if (error != null)
				Console.WriteLine("! " + error);
			Console.WriteLine(host.Screen());
		}
		host.Stop();
		return 0;
	}
}
