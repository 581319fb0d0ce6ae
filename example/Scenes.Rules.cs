// The start's Rules scene builders.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterRules() {
	}
}
