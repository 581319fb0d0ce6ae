// Follow My Lead through the start's scene: following the presented word scores it, and pass costs the next word's points and presents another.
using System.Reflection;
using UnityEngine;
using Xunit;
using GameMode = BaseGameModeController.GameMode;

public class FollowMyLeadTests {
	static WordData Presented(FollowMyLeadController c) {
		return (WordData)typeof(FollowMyLeadController).GetField("currentWordToFind", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
	}

	[Fact]
	public void FollowingThePresentedWordScoresAndPassMovesToTheNext() {
		Runner r = Harness.Fresh(5);
		var fml = TimeChallengeTests.PlayMode<FollowMyLeadController>(r, "FollowMyLead", GameMode.FollowMyLead, 10);   // play starts once the word's first letters are riveted
		WordData w = Presented(fml);
		int shown = fml.boardRef.GetCurrentWordLength();
		Assert.True(shown > 0 && shown < w.wordLen);
		Assert.Equal(w.word.Substring(0, shown), fml.playerWordDisplayST.Text);

		Harness.Spell(r, fml.boardRef, w, shown);
		r.Execute("tap " + w.wheelIDS[w.wordLen - 1] + " " + w.segIDS[w.wordLen - 1]);   // the last letter again submits
		Harness.Until(r, () => Presented(fml) != w && !fml.colliderBlocker.gameObject.active, 10, "next word presented");
		Assert.Equal(w.points.ToString(), fml.scoreST.Text);

		WordData next = Presented(fml);
		r.Execute("press PassButtonPress");   // the rest of the word is revealed, its points lost, another word presented
		Harness.Until(r, () => Presented(fml) != next && !fml.colliderBlocker.gameObject.active, 20, "word after the pass");
		Assert.True(next.passed);
		Assert.Equal(System.Math.Max(0, w.points - next.points).ToString(), fml.scoreST.Text);

		foreach (Wheel wheel in fml.boardRef.wheelScripts) wheel.SetLocked(true, true);   // whizz with every wheel locked turns none, and play goes on
		r.Execute("press WhizzPress");
		Harness.Until(r, () => !fml.inAWhizz && !fml.colliderBlocker.gameObject.active, 5, "play after a whizz of no wheels");
	}

	[Fact]
	public void NewGameFromTheEndStatsSavesTheGamesHighScore() {
		Runner r = Harness.Fresh(5);
		var fml = TimeChallengeTests.PlayMode<FollowMyLeadController>(r, "FollowMyLead", GameMode.FollowMyLead, 5);
		WordData w = Presented(fml);
		Harness.Spell(r, fml.boardRef, w, fml.boardRef.GetCurrentWordLength());
		r.Execute("press SubmitWordPress");
		Harness.Until(r, () => fml.statsPopupRef.buttonsAvailable, 5 * 60 + 10, "stats popup at time up");
		r.Execute("press StatsNewGameButtonPress");
		r.Wait(3);   // the popup goes off, then the scene reloads
		var table = Harness.SavedTable("fmls5", HighScoreTable.TableType.FollowMyLeadScore5Min);
		Assert.Equal(w.points, table.entries[0].val);
	}
}
