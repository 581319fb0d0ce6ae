// The start's Follow My Lead scene: the shared mode scene (board, side buttons with PassButtonPress, dialog box, points
// award, stats popup); the controller's other fields (fader, displays, word-length sprites, texts, sounds) are plain placeholders.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterFollowMyLead() {
		Player.RegisterScene("FollowMyLead", FollowMyLead);
	}

	static void FollowMyLead() {
		BuildModeScene<FollowMyLeadController>("FollowMyLead");
	}
}
