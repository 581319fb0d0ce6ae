// Stand-in for the Unity engine's player services: application, screen, input, time, preferences, logging.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer }

	public static class Application {
		/// <summary>A desktop player unless the start says otherwise.</summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string dataPath = "Data";
		public static string persistentDataPath = "Saves";
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		public static void LoadLevel(string name) { Player.LoadLevel(name); }
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		public static void Quit() { Player.Quit(); }
	}

	public struct Resolution {
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height; }
	}

	public static class Screen {
		/// <summary>The desktop the player runs on.</summary>
		public static Resolution currentResolution = new Resolution { width = 1280, height = 960, refreshRate = 60 };
		public static Resolution[] resolutions = {
			new Resolution { width = 800, height = 600, refreshRate = 60 },
			new Resolution { width = 1024, height = 768, refreshRate = 60 },
			new Resolution { width = 1280, height = 960, refreshRate = 60 },
		};
		public static bool fullScreen;
		public static int width = 1024, height = 768;
		public static void SetResolution(int w, int h, bool full) {
			width = w;
			height = h;
			fullScreen = full;
			Debug.Log("Screen set to " + w + "x" + h + (full ? " full screen" : " windowed"));
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime = 1f / 30f;
	}

	public static class Input {
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		/// <summary>The start presses keys: they are down for the next frame.</summary>
		public static void PressForOneFrame(params KeyCode[] keys) { down.UnionWith(keys); }
		internal static void EndFrame() { down.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Unlike Unity, where GetKey stays true while a key is held, this stub answers as
		/// GetKeyDown does: true only in the frame after the press.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
	}

	public enum KeyCode {
		None, Backspace, Delete, Return, Escape, Space, LeftShift, RightShift,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live in memory only here, whereas Unity keeps preferences between runs.
		/// </summary>
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}

	public static class Resources {
		public static void UnloadUnusedAssets() {}
	}

	public static class SystemInfo {
		public static string graphicsDeviceVersion = "OpenGL 2.1";
	}
}
