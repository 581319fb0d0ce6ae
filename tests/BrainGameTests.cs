using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Brain Game from the main menu: words along the links, exit and resume, hints.</summary>
public class BrainGameTests {
	static BrainGameController Game() { return Runner.Find<BrainGameController>("RootGameObject"); }
	static string Text(string name) { return Runner.Find<SpriteText>(name).Text; }

	/// <summary>Chooses Brain Game (or resume, when the menu offers it) and waits until play starts (the collider blocker goes).</summary>
	static void Play(Runner r, string resumeAnswer = null) {
		r.Execute("press BrainGameClick");
		if (resumeAnswer != null) { r.Wait(2); r.Execute("press " + resumeAnswer); }
		Harness.Until(r, () => Player.LoadedLevel == "BrainGame" && GameObject.Find("colliderBlocker") == null, 15, "Brain Game play");
	}

	/// <summary>Spells a level word the wheels show as they stand by tapping its path, then taps its last letter to submit it.</summary>
	static WordData SubmitAWord(Runner r) {
		Wheel[] wheels = Game().boardRef.wheelScripts;
		WordData w = Game().GetLevel().levelWordDataIndexed.First(d => !d.banned
			&& Enumerable.Range(0, 7).All(i => d.wheelsUsed[i] == 0 || d.wheelPositions[i] == wheels[i].GetWheelPosition()));
		for (int k = 0; k <= w.wordLen; k++) r.Execute("tap " + w.wheelIDS[System.Math.Min(k, w.wordLen - 1)] + " " + w.segIDS[System.Math.Min(k, w.wordLen - 1)]);
		r.Wait(1.5f);
		return w;
	}

	[Fact]
	public void ASubmittedLevelWordRaisesScoreAndWordsFound() {
		Runner r = MainMenuTests.Menu();
		Play(r);
		WordData w = SubmitAWord(r);
		Assert.True(w.submitted);
		Assert.Equal(w.points.ToString(), Text("scoreST"));
		Assert.Equal("1", Text("numWordsFoundST"));
		Assert.Equal(w.word, Text("topScoringWordST"));
	}

	[Fact]
	public void ExitSavesAndResumeBringsBackTheLevelWordsScoreAndWheels() {
		Runner r = MainMenuTests.Menu();
		Play(r);
		WordData w = SubmitAWord(r);
		int level = Game().GetLevel().levelNumber;
		int[] positions = Game().boardRef.wheelScripts.Select(x => x.GetWheelPosition()).ToArray();
		r.Execute("press ExitGameButtonPress");
		r.Wait(1);
		r.Execute("press DialogBoxYesPressed");
		Harness.Until(r, () => GameObject.Find("BrainGameClick") != null, 15, "main menu");
		Assert.True(SaveGame.saveAvailable);
		Play(r, "LargeDialogYesResumeButtonPress");
		Assert.Equal(level, Game().GetLevel().levelNumber);
		Assert.True(Game().GetLevel().levelWordData[w.word].submitted);
		Assert.Equal(positions, Game().boardRef.wheelScripts.Select(x => x.GetWheelPosition()).ToArray());
		Assert.Equal(w.points.ToString(), Text("scoreST"));
		Assert.Equal("1", Text("numWordsFoundST"));
	}

	[Fact]
	public void AHintTurnsTheWheelsAndSpellsALevelWordOnTheBoard() {
		Runner r = MainMenuTests.Menu();
		Play(r);
		r.Execute("press HintPress");
		r.Wait(1);
		Assert.NotNull(GameObject.Find("UsingHelpText"));   // the warning, the first time
		r.Execute("press DialogBoxYesPressed");
		Harness.Until(r, () => Game().boardRef.GetCurrentWordLength() > 0 && !Game().inAHint, 15, "hint spelt");
		string spelt = Text("playerWordDisplayST");
		WordData w = Game().GetLevel().levelWordData[spelt];
		Assert.True(w.suggested);
		Assert.Equal(w.wordLen, Game().boardRef.GetCurrentWordLength());
	}
}
