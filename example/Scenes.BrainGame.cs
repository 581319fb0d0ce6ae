// The start's Brain Game scene: the shared mode scene with the Brain Game's own parts.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterBrainGame() {
		Player.RegisterScene("BrainGame", BrainGame);
	}

	/// <summary>
	/// The Brain Game scene: the shared mode scene (board, side buttons with HintPress, score panel with the top-scoring word,
	/// dialog box, points award, stats popup); the hint warning's text sits in the dialog's "UsingHelpContainer".
	/// The fader, countdown and level-completed sprites, collider blocker and sounds are plain fields.
	/// </summary>
	static void BrainGame() {
		BuildModeScene<BrainGameController>("BrainGame", bg => {
			Add<SpriteText>("UsingHelpText", bg.dialogBoxGO.transform.Find("UsingHelpContainer")).Text =
				"A hint turns the wheels to a word and spells it; words found after a hint keep out of the high scores.";
		});
	}
}
