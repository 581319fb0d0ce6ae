// The tests' start: the same runner and scene builders as the console start, one process-wide game with fresh saves per test.
using System;
using System.IO;
using System.Linq;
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

	/// <summary>A fresh run from the first scene (a new start of the program: windowed), with empty saves unless kept, and a seeded Random.</summary>
	public static Runner Fresh(int seed = 1, bool keepSaves = false) {
		Player.Reset();
		Screen.fullScreen = false;
		if (!keepSaves && Directory.Exists(Saves)) Directory.Delete(Saves, true);
		if (runner == null) runner = new Runner(Path.Combine(root, "Data"), Saves);
		ResetGameStatics();
		Directory.CreateDirectory(Saves);
		UnityEngine.Random.seed = seed;
		runner.Start();
		return runner;
	}

	static System.Collections.Generic.Dictionary<System.Reflection.FieldInfo, object> initialStatics;

	/// <summary>The game's static state as a new process has it: taken once after every class's initialiser ran, then put back.</summary>
	static void ResetGameStatics() {
		const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		var fields = typeof(SaveGame).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(statics)).Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (initialStatics == null) {
			foreach (Type t in typeof(SaveGame).Assembly.GetTypes())
				if (!t.ContainsGenericParameters) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
		}
		foreach (var kv in initialStatics) kv.Key.SetValue(null, kv.Value);
	}

	/// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
	public static void Until(Runner r, Func<bool> condition, float seconds = 20f, string what = "condition") {
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			if (condition()) return;
			r.Frames(1);
		}
		Assert.True(condition(), what + " not reached in " + seconds + " s");
	}

	/// <summary>The saved high-score table with the given file suffix (e.g. "bgs"), read as the stats popup reads it.</summary>
	public static HighScoreTable SavedTable(string table, HighScoreTable.TableType type) {
		var prefix = (string)typeof(StatsPopup).GetField("HIGH_SCORE_PREFIX", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetRawConstantValue();
		return new HighScoreTable(Path.Combine(Saves, prefix + table), "", "", 0, 10, type);
	}

	/// <summary>Spins each wheel of the word from its letter on (unless locked) to the word's position, then taps the letters from the given one on.</summary>
	public static void Spell(Runner r, Board board, WordData w, int from = 0) {
		for (int i = from; i < w.wordLen; i++) {
			Wheel wheel = board.wheelScripts[w.wheelIDS[i]];
			for (int n = 0; n < 6 && !wheel.locked && wheel.GetWheelPosition() != w.wheelPositions[wheel.wheelNum]; n++) {
				r.Execute("press Wheel" + wheel.wheelNum + "/RotateButtonClicked");
				Harness.Until(r, wheel.IsParked, 5, "wheel parked");
			}
		}
		for (int i = from; i < w.wordLen; i++) r.Execute("tap " + w.wheelIDS[i] + " " + w.segIDS[i]);
	}
}
