// Word Finder: the board and Word Finder from the start.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WordFinderTests {
	static readonly BindingFlags Priv = BindingFlags.Instance | BindingFlags.NonPublic;
	/// <summary>
	/// Reads a private instance field by name through reflection; the cast throws if T doesn't
	/// match the field's type.
	/// </summary>
	static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Priv).GetValue(o); }

	/// <summary>Word Finder chosen from the main menu at five minutes, with play under way (the word to find typed out).</summary>
	static WordFinderController Play(Runner r) {
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 10, "MainMenu");
		r.Wait(2);
		r.Execute("press WordFinderClick");
		r.Wait(2);
		r.Execute("press LargeDialogPlayButtonPress");
		Harness.Until(r, () => Player.LoadedLevel == "WordFinder", 10, "WordFinder");
		var wf = Runner.Find<WordFinderController>("RootGameObject");
		// Play counts as started once the controller has chosen a word to find and its collider
		// blocker is inactive.
		Harness.Until(r, () => Get<WordData>(wf, "currentWordToFind") != null && !wf.colliderBlocker.gameObject.active, 15, "word to find");
		return wf;
	}

	/// <summary>
	/// Reads the score from the private PlayersGame, so it is checked apart from the on-screen
	/// text.
	/// </summary>
	static int Score(WordFinderController wf) { return Get<PlayersGame>(wf, "playersGame").score; }

	[Fact]
	public void SpellingTheWordToFindAlongItsPathScoresItsPoints() {
		Runner r = Harness.Fresh(3);
		WordFinderController wf = Play(r);
		WordData w = Get<WordData>(wf, "currentWordToFind");
		Harness.Spell(r, wf.boardRef, w);
		Assert.Equal(w.word, wf.boardRef.GetCurrentString());
		// Tapping the word's last letter again submits it.
		r.Execute("tap " + w.wheelIDS[w.wordLen - 1] + " " + w.segIDS[w.wordLen - 1]);
		// The points award shows the word's points, then hides itself when its fade completes.
		PointsAward award = Player.Objects.Select(o => o.GetComponent<PointsAward>()).First(a => a != null && a.animating);
		Assert.Equal(w.word, award.wordStr);
		// Each award character's frame is a digit, so joining the frames of as many characters as
		// the points have digits rebuilds the number; for example, 12 points gives frames 1 and 2.
		Assert.Equal(w.points.ToString(), string.Concat(award.characterPSs.Take(w.points.ToString().Length).Select(c => c.CurrentFrame)));
		Harness.Until(r, () => !award.animating, 10, "award faded");
		// Alpha 0 shows that the fade ran to its end.
		Assert.Equal(0f, award.characterPSs[0].Color.a);
		Assert.Equal(w.points, Score(wf));
		Assert.Equal(w.points.ToString(), wf.scoreST.Text);
		Assert.Equal("1", wf.numWordsFoundST.Text);
		// A scored word is replaced by a new word to find.
		Assert.NotSame(w, Get<WordData>(wf, "currentWordToFind"));
	}

	[Fact]
	public void AnotherWordIsRefusedWithItsGraphicAndLeavesTheScore() {
		Runner r = Harness.Fresh(4);
		WordFinderController wf = Play(r);
		WordData w = Get<WordData>(wf, "currentWordToFind");
		// Three taps along wheel 4 spell some word; the next line checks that it differs from the
		// word to find.
		r.Execute("tap 4 0"); r.Execute("tap 4 1"); r.Execute("tap 4 2");
		Assert.NotEqual(w.word, wf.boardRef.GetCurrentString());
		r.Execute("press SubmitWordPress");
		r.Wait(0.2f);
		Assert.Equal(0, Score(wf));
		// A refused word stays spelt on the board, all three letters, rather than being cleared.
		Assert.Equal(3, wf.boardRef.GetCurrentWordLength());
		// The refusal shows as an animating award whose first character is at frame 11 instead of
		// a digit frame.
		Assert.Contains(wf.pointsAwardController.pointsAwardInstances, pa => pa.animating && pa.characterPSs[0].CurrentFrame == 11);
	}

	[Fact]
	public void PassSpellsTheWordTakesItsPointsOffAndLeavesItOutOfTheWordsFoundList() {
		Runner r = Harness.Fresh(5);
		WordFinderController wf = Play(r);
		WordData first = Get<WordData>(wf, "currentWordToFind");
		Harness.Spell(r, wf.boardRef, first);
		r.Execute("press SubmitWordPress");
		// The blocker turning off marks that the next word has been presented after the first was
		// scored.
		Harness.Until(r, () => !wf.colliderBlocker.gameObject.active, 10, "next word");
		WordData passed = Get<WordData>(wf, "currentWordToFind");
		r.Execute("press PassButtonPress");
		Harness.Until(r, () => passed.passed, 10, "pass");
		Assert.Equal(passed.word, wf.boardRef.GetCurrentString());
		// Pass takes the passed word's points off, floored at zero: 5 scored then 8 passed leaves
		// 0, while 9 then 4 leaves 5.
		Assert.Equal(System.Math.Max(0, first.points - passed.points), Score(wf));
		Harness.Until(r, () => Get<WordData>(wf, "currentWordToFind") != passed && !wf.colliderBlocker.gameObject.active, 10, "word after the pass");
		// Opens stats, then the words-found view, then pages right, waiting a second after each
		// press. The first left row then holds the scored word with its points.
		foreach (string c in new[] { "StatsPress", "WordsFoundButtonPress", "RightArrowButtonPress" }) { r.Execute("press " + c); r.Wait(1); }
		Assert.Equal(first.word + " (" + first.points + ")", wf.statsPopupRef.wordsFoundLeftRows[0].Text);
		Assert.DoesNotContain(wf.statsPopupRef.wordsFoundLeftRows, t => t.Text.Contains(passed.word));
	}

	[Fact]
	public void TimeUpEntersTheScoreInTheSavedHighScoreTable() {
		Runner r = Harness.Fresh(6);
		WordFinderController wf = Play(r);
		WordData w = Get<WordData>(wf, "currentWordToFind");
		Harness.Spell(r, wf.boardRef, w);
		r.Execute("press SubmitWordPress");
		// Up to five minutes and ten seconds, long enough for the five-minute clock to run out and
		// the stats buttons to become usable.
		Harness.Until(r, () => wf.statsPopupRef.buttonsAvailable, 5 * 60 + 10, "stats popup at time up");
		r.Execute("press StatsMainMenuButtonPress");
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 5, "MainMenu");
		// wfs5 is the file suffix of the five-minute Word Finder table; it is read after the
		// return to the menu.
		var table = Harness.SavedTable("wfs5", HighScoreTable.TableType.WordFinderScore5Min);
		Assert.Equal(w.points, table.entries[0].val);
	}

	/// <summary>
	/// Reads the letters in the given wheel and segment slots as the board shows them now, so
	/// expectations follow any turn the wheels have made.
	/// </summary>
	static string Letters(params (int w, int s)[] slots) { return new string(slots.Select(p => (char)('A' + Runner.SegmentAt(p.w, p.s).letterCode)).ToArray()); }

	[Fact]
	public void WordsFollowTheLinksAndTurningAWheelDropsItsLetters() {
		Runner r = Harness.Fresh(3);
		WordFinderController wf = Play(r);
		Board b = wf.boardRef;
		foreach (string c in new[] { "tap 4 0", "tap 4 1", "tap 4 2" }) r.Execute(c);
		Assert.Equal(Letters((4, 0), (4, 1), (4, 2)), b.GetCurrentString());
		r.Execute("tap 4 1");   // inside the word: shortens it to there
		Assert.Equal(Letters((4, 0), (4, 1)), b.GetCurrentString());
		r.Execute("tap 4 2");
		r.Execute("tap 4 5");   // linked to the first letter only: the word turns there
		Assert.Equal(Letters((4, 0), (4, 5)), b.GetCurrentString());
		r.Execute("tap 4 0");   // the first letter clears it
		Assert.Equal("", b.GetCurrentString());
		foreach (string c in new[] { "tap 1 3", "tap 4 0", "tap 4 1" }) r.Execute(c);   // across the link from Wheel1 to Wheel4
		string first = Letters((1, 3)), wheel4 = Letters((4, 0), (4, 1), (4, 2), (4, 3), (4, 4), (4, 5));
		// The word is the one letter from wheel 1 plus the first two letters of wheel 4.
		Assert.Equal(first + wheel4.Substring(0, 2), b.GetCurrentString());
		r.Execute("press Wheel4/RotateButtonClicked");
		r.Wait(1);
		// Turning wheel 4 drops all its letters from the word, leaving only the one from wheel 1.
		Assert.Equal(first, b.GetCurrentString());
		// One turn shifts wheel 4's letters one place: slot 0 now shows what slot 5 showed, and
		// slot k what slot k-1 showed.
		Assert.Equal(wheel4[5] + wheel4.Substring(0, 5), Letters((4, 0), (4, 1), (4, 2), (4, 3), (4, 4), (4, 5)));
		r.Execute("tap 4 1");
		r.Execute("drag 4 3 -60");   // dragging turns the wheel back a step and drops its letter again
		r.Wait(1);
		Assert.Equal(first, b.GetCurrentString());
		// After the drag every slot shows its original letter again, so the turn forward and the
		// step back cancel.
		Assert.Equal(wheel4, Letters((4, 0), (4, 1), (4, 2), (4, 3), (4, 4), (4, 5)));
	}

	[Fact]
	public void AOneLetterWordIsTypedThenFlashedAndTheEndOfTypingIsReported() {
		SpriteText st = new GameObject("word").AddComponent<SpriteText>();
		st.gameObject.AddComponent<MeshRenderer>();
		bool typed = false, flashed = false;
		var typer = new TypeOutSpriteText();
		typer.SetupTypeOut(st, 0.2f, null, () => typed = true, 0.25f, 2, null, () => flashed = true);
		typer.StartNewType("A");
		// Run advances by Time.deltaTime on each call, so 2 is the total time updated, not the
		// number of calls.
		TimeChallengeTests.Run(typer.OIUpdate, 2);
		// After two seconds of updates the single letter shows, both callbacks have fired and the
		// typer is no longer animating.
		Assert.Equal(("A", true, true, false), (st.Text, typed, flashed, typer.isAnimating));
	}
}
