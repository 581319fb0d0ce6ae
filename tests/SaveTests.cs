/*
 * Checks that player preferences and a high-score table survive a save and a reload in the fresh
 * save folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests {
	[Fact]
	public void PlayersPreferencesAreSavedAndReadBack() {
		Harness.Fresh();
		SaveGame.SetPlayersName("ANNA");
		SaveGame.playersSFXVolume = 0.4f;
		SaveGame.playersMusicVolume = 0.9f;
		SaveGame.playersFullScreenMode = true;
		Assert.True(SaveGame.SavePlayersPreferences());
		// Switching names loads each name's own preferences, so the 0.1 set under the second name
		// gives way to the first name's saved 0.4 when switching back.
		SaveGame.SetPlayersName("BEN");
		SaveGame.playersSFXVolume = 0.1f;
		SaveGame.SetPlayersName("ANNA");
		Assert.Equal(0.4f, SaveGame.playersSFXVolume, 3);
		Assert.Equal(0.9f, SaveGame.playersMusicVolume, 3);
		Assert.True(SaveGame.playersFullScreenMode);
	}

	[Fact]
	public void HighScoreTableRanksSavesAndReloads() {
		Harness.Fresh();
		string path = Path.Combine(Harness.Saves, "hs-test");
		var table = new HighScoreTable(path, "T", "SCORE", 0, 5, HighScoreTable.TableType.BrainGameScore);
		table.SubmitEntryUniqueNameString("ANNA", 50, null, "g1", false, true);
		table.SubmitEntryUniqueNameString("BEN", 80, null, "g2", false, true);
		table.SubmitEntryUniqueNameString("CAL", 65, null, "g3", false, true);
		table.SubmitEntryUniqueNameString("BEN", 40, null, "g4", true, false);   // lower than BEN's best: dropped
		table.Save(false);
		var again = new HighScoreTable(path, "T", "SCORE", 0, 5, HighScoreTable.TableType.BrainGameScore);
		Assert.True(again.hasData);
		// Entries come back sorted by value, highest first: 80, 65, 50.
		Assert.Equal(new[] { "BEN", "CAL", "ANNA" }, new[] { again.entries[0].strName, again.entries[1].strName, again.entries[2].strName });
		Assert.Equal(new[] { 80, 65, 50 }, new[] { again.entries[0].val, again.entries[1].val, again.entries[2].val });
		// With three entries in a five-row table, a value of 0 is still refused.
		Assert.False(again.ValueWouldBeAdded(0));
	}
}
