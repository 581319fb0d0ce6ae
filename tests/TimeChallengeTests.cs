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

	internal static void Run(System.Action update, float seconds) { for (float t = 0; t < seconds; t += Time.deltaTime) update(); }

	[Fact]
	public void TheStopwatchTimersAndScoreCounterStartAndEndWhereTheyAreSet() {
		SpriteText st = new GameObject("st").AddComponent<SpriteText>();
		uint finishedAt = 0;
		var up = new StopWatchDisplay();   // a count-up from one minute to three finishes at three
		up.Setup(st, StopWatchDisplay.WATCH_TYPE.COUNT_UP, 1f, 3f, () => finishedAt = up.GetCurrentTimeSeconds());
		up.Start();
		Run(up.OIUpdate, 125);
		Assert.Equal(180u, finishedAt);

		var down = new StopWatchDisplay();   // a reset countdown shows its full time again
		down.Setup(st, StopWatchDisplay.WATCH_TYPE.COUNT_DOWN, 5f, 0f, null);
		down.Start();
		Run(down.OIUpdate, 10);
		down.Reset(false);
		Assert.Equal(("05:00", true), (st.Text, down.TimeStillLeft()));

		var flash = new StopWatchDisplayEx(new GameObject("sound").AddComponent<AudioSource>());   // a new run does not flash from its start
		flash.Setup(st, StopWatchDisplay.WATCH_TYPE.COUNT_DOWN, 1f, 0f, null);
		flash.SetupFlash(29, 0.2f);
		flash.Start();
		Run(flash.OIUpdate, 35);
		flash.StopTimer();
		flash.Setup(st, StopWatchDisplay.WATCH_TYPE.COUNT_DOWN, 1f, 0f, null);
		flash.SetupFlash(29, 0.2f);
		flash.Start();
		bool hidden = false;
		Run(() => { flash.OIUpdate(); hidden |= st.IsHidden(); }, 1);
		Assert.False(hidden);

		var timer = new OITimer();   // a zero period is raised to the shortest, so an update ends
		timer.Setup(1f, true, -1, null);
		timer.Reset(false, 0f);
		Assert.True(System.Threading.Tasks.Task.Run(timer.OIUpdate).Wait(2000));

		var counter = new OICounter(st);   // a count shows its start value at once
		counter.SetCurrentValue(5, true);
		counter.SetUpIntervalCount(10, 20, 1f, 0.05f);
		Assert.Equal("10", st.Text);
	}
}
