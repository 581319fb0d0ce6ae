// Time Challenge through the start's scene: a level word spelled along its links scores, and time up puts the score in the mode's saved table.
using System.Linq;
using UnityEngine;
using Xunit;
using GameMode = BaseGameModeController.GameMode;

public class TimeChallengeTests {
	/// <summary>Sets what the main menu sets for a timed mode, loads its scene and runs until play starts (the board blocker is off).</summary>
	internal static T PlayMode<T>(Runner r, string scene, GameMode mode, int minutes) where T : BaseGameModeController {
		SaveGame.SetPlayersName("ANNA");
		SaveGame.gameMode = mode;
		SaveGame.loadLevelMode = 1;
		SaveGame.timeLimit = minutes;
		Player.LoadLevelNow(scene);
		T c = Player.Objects.Select(o => o.GetComponent<T>()).First(x => x != null);
		var blocker = (BoxCollider)typeof(T).GetField("colliderBlocker").GetValue(c);
		Harness.Until(r, () => blocker.gameObject.active == false, 20, "play start");
		return c;
	}

	[Fact]
	public void LevelWordScoresAndTimeUpSavesTheScoreInTheModesTable() {
		Runner r = Harness.Fresh(3);
		var tc = PlayMode<TimeChallengeController>(r, "TimeChallenge", GameMode.TimeChallenge, 5);
		WordData w = tc.GetLevel().levelWordData.Values.Where(x => !x.banned).OrderBy(x => x.wordLen).First();
		Harness.Spell(r, tc.boardRef, w);
		Assert.Equal(w.word, tc.playerWordDisplayST.Text);
		r.Execute("tap " + w.wheelIDS[w.wordLen - 1] + " " + w.segIDS[w.wordLen - 1]);   // the last letter again submits
		r.Wait(1.5f);
		Assert.Equal(w.points.ToString(), tc.scoreST.Text);
		Assert.Equal("1", tc.numWordsFoundST.Text);

		Harness.Spell(r, tc.boardRef, w);
		r.Execute("press SubmitWordPress");   // repeated: refused, the score stays
		r.Wait(1.5f);
		Assert.Equal(w.points.ToString(), tc.scoreST.Text);

		Harness.Until(r, () => tc.inAStats, 5 * 60 + 10, "time up and stats");
		Assert.Equal("00:00", tc.stopWatchST.Text);
		r.Wait(1);
		r.Execute("press StatsMainMenuButtonPress");
		r.Wait(1);
		var table = Harness.SavedTable("tcs5", HighScoreTable.TableType.TimeChallengeScore5Min);
		Assert.Equal(("ANNA", w.points), (table.entries[0].strName, table.entries[0].val));
	}
}
