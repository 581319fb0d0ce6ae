// The start's Time Challenge scene: the shared mode scene (board, side buttons, dialog box, points award, stats popup);
// the controller's other fields (fader, countdown, level-completed and time-up displays, word and stopwatch texts,
// collider blocker, sounds) are plain placeholders.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterTimeChallenge() {
		Player.RegisterScene("TimeChallenge", TimeChallenge);
	}

	static void TimeChallenge() {
		BuildModeScene<TimeChallengeController>("TimeChallenge");
	}
}
