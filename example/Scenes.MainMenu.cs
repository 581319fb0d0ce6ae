// The start's MainMenu scene builders.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterMainMenu() {
	}
}
