// The start: plays the Unity player's part for the game's scripts. It sets the player's paths and platform,
// registers a builder for every scene, loads the first scene and then reads one command a line from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		string data = "Data", saves = "Saves";
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]); break;
				case "--seed": UnityEngine.Random.seed = int.Parse(args[++i]); break;
				case "--data": data = args[++i]; break;
				case "--saves": saves = args[++i]; break;
			}
		}
		var runner = new Runner(data, saves);
		runner.Start();
		string line;
		while (!Player.HasQuit && (line = Console.ReadLine()) != null) {
			try { runner.Execute(line); }
			catch (Exception e) { Console.WriteLine("[error] " + (e.InnerException ?? e).Message); }
		}
		// The end of input closes the player as its window would, so the OnApplicationQuit handlers run.
		if (!Player.HasQuit) Application.Quit();
		return 0;
	}
}
