/*
 * Drives start-up and the main menu through the shared runner with typed commands such as press,
 * key, slide and wait, then checks scene names, saved state and the text Runner.Show reports. Menu
 * gives each test a fresh run up to the menu, and its callback can seed saves before the menu
 * appears. RunStart launches the built program as a child process for what is read only once per
 * process. SeedScore writes high-score entries into the save folder so that later menu screens
 * have tables to show. Tests that call Menu again with keepSaves: true check that what the first
 * run saved is read back on the next start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Start-up and the main menu's jobs, through the start's scene builders and typed commands.</summary>
public class MainMenuTests {
	/// <summary>A fresh start up to the main menu with its modes on show; `before` runs once the first scene is loaded.</summary>
	internal static Runner Menu(bool keepSaves = false, Action before = null) {
		// Harness.Fresh deletes the save folder unless keepSaves is set, so a second Menu with
		// keepSaves: true is a restart over the same saves.
		Runner r = Harness.Fresh(keepSaves: keepSaves);
		// Runs after the first scene is loaded but before the wait for the menu, so files written
		// here exist when the menu and its popups read them.
		before?.Invoke();
		Harness.Until(r, () => GameObject.Find("BrainGameClick") != null, 15, "main menu");
		return r;
	}

	internal static void Do(Runner r, params string[] lines) { foreach (string l in lines) r.Execute(l); }

	/// <summary>Runs the start as its own process (for what it reads once a process: arguments, platform) and returns its output.</summary>
	internal static string RunStart(string args, string input) {
		// Runs example.dll under dotnet with --data always pointing at the Data folder under the
		// root, then appends the test's own arguments.
		var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\" --data \""
			+ Path.Combine(Harness.Root, "Data") + "\" " + args) { RedirectStandardInput = true, RedirectStandardOutput = true };
		using Process p = Process.Start(psi);
		p.StandardInput.Write(input);
		// Closing standard input ends the command script. Output is read to the end before
		// WaitForExit, so a full output pipe cannot stall the child.
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	static void SeedScore(string table, HighScoreTable.TableType type, string name, int score) {
		var t = Harness.SavedTable(table, type);
		// Enters one named score, with a game id built from the name, and saves it to the file
		// path the stats popup reads.
		t.SubmitEntryUniqueNameString(name, score, null, "g-" + name, true, true);
		t.Save(true);
	}

	[Fact]
	public void SplashImagesAreFadedInInTurnBeforeTheInitialScene() {
		Runner r = Harness.Fresh();
		string branding = Path.Combine(Harness.Saves, "branding");
		Directory.CreateDirectory(branding);
		// Each file holds one distinguishing byte: splash1 holds 1 and splash0 holds 2. The
		// expected order { 2, 1 } therefore shows splash0 fading in before splash1, whatever the
		// file extensions.
		File.WriteAllBytes(Path.Combine(branding, "splash1.jpg"), new byte[] { 1 });
		File.WriteAllBytes(Path.Combine(branding, "splash0.png"), new byte[] { 2 });
		// Redirects the branding folder to the temporary one just written.
		Pathing.brandingDir = branding + "/";
		var shown = new System.Collections.Generic.List<int>();
		// Each frame, an image counts as shown once it has a texture and its sprite is active and
		// fully opaque. Each first byte is recorded only once, so the list gives the order of
		// appearance.
		Harness.Until(r, () => {
			OIExternalImage[] images = Player.Objects.SelectMany(o => o.Components.OfType<OIExternalImage>()).ToArray();
			for (int i = 0; i < images.Length; i++)
				if (images[i].texture != null && images[i].spriteGO.active && images[i].spritePS.Color.a == 1 && !shown.Contains(images[i].texture.bytes[0]))
					shown.Add(images[i].texture.bytes[0]);
			return Player.LoadedLevel == "InitialScene";
		}, 15, "InitialScene");
		Assert.Equal(new[] { 2, 1 }, shown);
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 10, "MainMenu");
	}

	[Fact]
	public void DeleteAllSaveDataArgumentEmptiesTheSaveFolder() {
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-delete-" + Environment.ProcessId);
		Directory.CreateDirectory(saves);
		File.WriteAllText(Path.Combine(saves, "old-save"), "x");
		// The delete argument runs in its own process. The welcome text for the default name shows
		// that start-up finished after the wipe.
		string output = RunStart("--saves \"" + saves + "\" -delete-all-save-data", "wait 5\nshow\n");
		Assert.Contains("WELCOME PLAYER", output);
		Assert.False(File.Exists(Path.Combine(saves, "old-save")));
		Directory.Delete(saves, true);
	}

	[Fact]
	public void NameKeyboardSetsThePlayerAndTheNextStartRemembersIt() {
		Runner r = Menu();
		// Clear, then A, N, N, A, mixing on-screen key presses with typed keys; Return confirms
		// the name.
		Do(r, "press NameChangeOptionButtonPressed", "wait 2", "press KeyPressedClear", "press KeyPressedA", "key N", "key N", "press KeyPressedA", "key Return", "wait 2");
		Assert.Equal("ANNA", SaveGame.GetPlayersName());
		Assert.Contains("WelcomeText: WELCOME ANNA", Runner.Show());
		Menu(keepSaves: true);
		Assert.Contains("WelcomeText: WELCOME ANNA", Runner.Show());
	}

	[Fact]
	public void WordFinderWithTenMinutesAsksForTheWordFinderScene() {
		Runner r = Menu();
		Do(r, "press WordFinderClick", "wait 2", "press rightButton");
		Assert.Contains("displayText: 10 MINUTES", Runner.Show());
		Do(r, "press LargeDialogPlayButtonPress");
		Harness.Until(r, () => Player.LoadedLevel == "WordFinder", 10, "WordFinder");
		Assert.Equal(10, SaveGame.timeLimit);
		Assert.Equal(BaseGameModeController.GameMode.WordFinder, SaveGame.gameMode);
	}

	[Fact]
	public void BrainGameWithASavedGameOffersResumeOrNew() {
		Runner r = Menu();
		// An empty save file makes CheckSaveAvailable report a saved game, so choosing Brain Game
		// asks about resuming.
		File.WriteAllText(SaveGame.GetPlayersSaveFilePath(), "");
		SaveGame.CheckSaveAvailable();
		Do(r, "press BrainGameClick", "wait 2");
		Assert.Contains("RESUME YOUR SAVED GAME?", Runner.Show());
		Do(r, "press LargeDialogYesResumeButtonPress");
		Harness.Until(r, () => Player.LoadedLevel == "Loading", 10, "Loading");
		Assert.Equal(SaveGame.USER_WANTS_RESUME_LEVEL, SaveGame.loadLevelMode);
	}

	[Fact]
	public void OptionsArePersistedAndAppliedAtTheNextStart() {
		Runner r = Menu(before: () => SeedScore("bgs", HighScoreTable.TableType.BrainGameScore, "ANNA", 120));
		Do(r, "press PreferencesButtonClick", "wait 2", "slide musicSlider 0.5", "slide soundFXSlider 0.3", "press checkBoxRef",
			"press PrefClearScoresClicked", "press PrefNoClearClick");
		Assert.True(GameObject.Find("PrefClearScoresClicked") != null);
		Do(r, "press PrefClearScoresClicked", "press PrefYesClearClick");
		Assert.Contains("HIGH SCORES CLEARED", Runner.Show());
		Do(r, "press PrefCloseButtonClicked", "wait 2");
		Menu(keepSaves: true);
		Assert.Equal(0.5f, OISound.currentMusicVolume, 3);
		Assert.Equal(0.3f, OISound.currentSoundFXVolume, 3);
		// Fresh always starts windowed, so full screen here comes from the saved check box
		// setting.
		Assert.True(Screen.fullScreen);
		Assert.False(Harness.SavedTable("bgs", HighScoreTable.TableType.BrainGameScore).hasData);
	}

	[Fact]
	public void ScoresPopupPagesThroughTheTablesWithScores() {
		Runner r = Menu(before: () => {
			SeedScore("bgs", HighScoreTable.TableType.BrainGameScore, "ANNA", 120);
			SeedScore("tcs5", HighScoreTable.TableType.TimeChallengeScore5Min, "BEN", 80);
		});
		Do(r, "press StatsPopupClick", "wait 2");
		// With carriage returns stripped, a newline right after the title shows that the first
		// page has no mode suffix.
		Assert.Contains("highScoreTitleText: HIGHEST SCORES\n", Runner.Show().Replace("\r", ""));
		Assert.Contains("nameRows1: ANNA", Runner.Show());
		Do(r, "press RightArrowButtonPress");
		Assert.Contains("highScoreTitleText: HIGHEST SCORES - 5 MIN GAME", Runner.Show());
		Assert.Contains("nameRows1: BEN", Runner.Show());
		// With two seeded tables the right arrow is gone on the second page, so paging stops at
		// the last table that has scores.
		Assert.True(GameObject.Find("RightArrowButtonPress") == null);
		Do(r, "press LeftArrowButtonPress");
		Assert.Contains("nameRows1: ANNA", Runner.Show());
		Do(r, "press StatsCloseButtonClicked", "wait 3");
		Assert.DoesNotContain("nameRows1", Runner.Show());
		Assert.True(GameObject.Find("StatsPopupClick") != null);
	}

	[Fact]
	public void ExitDialogNoReturnsToTheMenuAndYesQuits() {
		Runner r = Menu();
		Do(r, "press ExitButtonPressed", "wait 2");
		Assert.Contains("ARE YOU SURE YOU WANT TO EXIT?", Runner.Show());
		Do(r, "press LargeDialogNoButtonPress", "wait 3");
		Assert.DoesNotContain("EXIT?", Runner.Show());
		Do(r, "press ExitButtonPressed", "wait 2", "press LargeDialogYesButtonPress", "wait 2");
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void FTogglesFullScreenSavedAndCheckedAndShiftEscapeQuits() {
		Runner r = Menu();
		Do(r, "key F");
		Assert.True(Screen.fullScreen && SaveGame.playersFullScreenMode);
		Assert.Equal(3, Player.Objects.First(o => o.name == "checkBoxRef").GetComponent<UIButton>().CurrentFrame);
		var prefix = (string)typeof(SaveGame).GetField("PLAYERS_PREFS_PREFIX", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
		File.WriteAllBytes(Path.Combine(Harness.Saves, prefix + "BO"), new byte[] { 0 });   // BO plays windowed: switching to BO applies it
		Do(r, "press NameChangeOptionButtonPressed", "wait 2", "press KeyPressedClear", "key B", "key O", "key Return", "wait 2");
		Assert.False(Screen.fullScreen);
		Do(r, "key LeftShift+Escape");
		Assert.True(Player.HasQuit);
	}
}
