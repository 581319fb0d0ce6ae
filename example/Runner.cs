// The start's command loop: typed commands become frames and input for the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Runner {
	public const string FirstScene = "Branding";

	/// <summary>Sets the player's paths before any game class reads them: the level file sits in Data/Raw, found where Pathing looks on each platform.</summary>
	public Runner(string dataFolder, string saveFolder) {
		string data = Path.GetFullPath(dataFolder);
		Application.dataPath = Application.platform == RuntimePlatform.IPhonePlayer ? data : Path.Combine(data, "Raw");
		Application.persistentDataPath = Path.GetFullPath(saveFolder);
		if (Application.platform == RuntimePlatform.IPhonePlayer) Screen.fullScreen = true;   // an iPad's screen is always full
		Directory.CreateDirectory(Application.persistentDataPath);
		Scenes.RegisterAll();
	}

	public void Start() { Player.LoadLevelNow(FirstScene); }

	public void Frames(int count) { for (int i = 0; i < count && !Player.HasQuit; i++) Player.Frame(); }

	public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / Time.deltaTime))); }

	public void Execute(string line) {
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0]) {
			case "wait": Wait(Float(w[1])); return;
			case "press": Press(w[1]); break;
			case "tap": Tap(int.Parse(w[1]), int.Parse(w[2])); break;
			case "drag": Drag(int.Parse(w[1]), int.Parse(w[2]), Float(w[3])); break;
			case "slide": Find<UISlider>(w[1]).Slide(Float(w[2])); break;
			case "key": Input.PressForOneFrame(w[1].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray()); break;
			case "alert": EtceteraManager.UserClickedAlertButton(string.Join(" ", w.Skip(1))); break;
			case "prompt": EtceteraManager.UserEnteredTwoFields(w[1], w.Length > 2 ? w[2] : ""); break;
			case "show": Console.Write(Show()); return;
			default: Console.WriteLine("[error] unknown command: " + w[0]); return;
		}
		Frames(1);
	}

	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Finds a component on an active object by name, or by a path of names such as Wheel3/RotateButtonClicked.</summary>
	public static T Find<T>(string path) where T : Component {
		string[] parts = path.Split('/');
		foreach (GameObject go in Player.Objects) {
			if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
			Transform t = go.transform;
			bool match = true;
			for (int i = parts.Length - 2; i >= 0 && match; i--) {
				do t = t.parent; while (t != null && t.gameObject.name != parts[i]);
				match = t != null;
			}
			T c = go.GetComponent<T>();
			if (match && c != null) return c;
		}
		throw new ArgumentException("no active " + typeof(T).Name + " named " + path);
	}

	public void Press(string name) {
		AutoSpriteControlBase c = Find<AutoSpriteControlBase>(name);
		if (!BoardBlocked(c)) c.Tap();
	}

	/// <summary>A board scene's collider blocker, while active, stands in front of the board and takes the touches meant for
	/// its segments and spin buttons.</summary>
	static bool BoardBlocked(Component c) {
		Transform t = c.transform;
		while (t != null && t.GetComponent<Board>() == null) t = t.parent;
		if (t == null || !Player.Objects.Any(o => o.activeInHierarchy && o.GetComponent<BoxCollider>() != null)) return false;
		Console.WriteLine("[blocked] the board takes no input now");
		return true;
	}

	/// <summary>The segment on show at a slot of a wheel (slots count round the wheel as it stands).</summary>
	public static Segment SegmentAt(int wheel, int slot) {
		return Find<Wheel>("Wheel" + wheel).GetSegAccountingForWheelPos(slot);
	}

	public void Tap(int wheel, int slot) {
		Segment seg = SegmentAt(wheel, slot);
		if (!BoardBlocked(seg)) seg.circleButton.Tap();
	}

	/// <summary>Turns a wheel by dragging one of its segments round the wheel's centre.</summary>
	public void Drag(int wheel, int slot, float degrees) {
		Segment seg = SegmentAt(wheel, slot);
		if (BoardBlocked(seg)) return;
		Vector3 centre = Camera.mainCamera.WorldToScreenPoint(seg.wheelRef.transform.position);
		Vector3 from = Camera.mainCamera.WorldToScreenPoint(seg.transform.position);
		const int steps = 10;
		var path = new List<Vector3>();
		for (int i = 0; i <= steps; i++) {
			float a = -degrees * Mathf.Deg2Rad * i / steps, c = Mathf.Cos(a), s = Mathf.Sin(a);
			Vector3 d = from - centre;
			path.Add(centre + new Vector3(d.x * c - d.y * s, d.x * s + d.y * c, 0));
		}
		seg.circleButton.Drag(path.ToArray());
	}

	/// <summary>What a player sees: the visible texts by object name, and on a board each wheel's letters by slot.</summary>
	public static string Show() {
		var sb = new System.Text.StringBuilder();
		foreach (GameObject go in Player.Objects) {
			if (!go.activeInHierarchy) continue;
			foreach (SpriteText st in go.GetComponentsInChildren<SpriteText>().Where(t => t.gameObject == go))
				if (!st.IsHidden() && !string.IsNullOrEmpty(st.Text) && st.color.a > 0 && (go.GetComponent<MeshRenderer>()?.enabled ?? true)) sb.AppendLine(ShownName(go) + ": " + st.Text.Replace("\n", " | "));
			// The board scenes' picture-only displays (countdown, level completed, time up) while they show, by frame.
			PackedSprite ps = go.name.EndsWith("Display") ? go.GetComponent<PackedSprite>() : null;
			if (ps != null && !ps.IsHidden() && ps.Color.a > 0) sb.AppendLine(go.name + ": frame " + ps.CurrentFrame);
		}
		for (int w = 0; w < 7; w++) {
			Wheel wheel = Player.Objects.Select(o => o.GetComponent<Wheel>()).FirstOrDefault(c => c != null && c.gameObject.name == "Wheel" + w && c.gameObject.activeInHierarchy);
			if (wheel == null) break;
			sb.Append("Wheel" + w + ":");
			for (int s = 0; s < 6; s++) sb.Append(" " + Letter(wheel.GetSegAccountingForWheelPos(s).letterPS.CurrentFrame));
			sb.AppendLine();
		}
		return sb.ToString();
	}

	/// <summary>A text's name, under its parent's (as `press` takes a path) where another text on show has the same name,
	/// such as each social button's LoggedInStatusText.</summary>
	static string ShownName(GameObject go) {
		Transform p = go.transform.parent;
		bool repeated = Player.Objects.Any(o => o != go && o.name == go.name && o.activeInHierarchy && o.GetComponent<SpriteText>() != null);
		return repeated && p != null ? p.gameObject.name + "/" + go.name : go.name;
	}

	/// <summary>A letter sprite's frame: 0 to 25 are A to Z, 26 on the same letters highlighted (shown in lower case).</summary>
	static char Letter(int frame) { return frame < 26 ? (char)('A' + frame) : (char)('a' + frame - 26); }
}
