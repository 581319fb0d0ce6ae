// The start's BoardScenes scene builders.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterBoardScenes() {
	}
}
