// The tests' start: the same runner and scene builders as the console start, one process-wide game with fresh saves per test.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness {
	static readonly string root = FindRoot();
	public static readonly string Saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	static Runner runner;

	static string FindRoot() {
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
	public static string Root { get { return root; } }

	/// <summary>A fresh run from the first scene, with empty saves and a seeded Random.</summary>
	public static Runner Fresh(int seed = 1) {
		Player.Reset();
		if (Directory.Exists(Saves)) Directory.Delete(Saves, true);
		if (runner == null) runner = new Runner(Path.Combine(root, "Data"), Saves);
		Directory.CreateDirectory(Saves);
		UnityEngine.Random.seed = seed;
		runner.Start();
		return runner;
	}

	/// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
	public static void Until(Runner r, Func<bool> condition, float seconds = 20f, string what = "condition") {
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			if (condition()) return;
			r.Frames(1);
		}
		Assert.True(condition(), what + " not reached in " + seconds + " s");
	}
}
