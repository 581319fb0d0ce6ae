/*
 * Loads level 1 and level 1000 onto the board the WordFinder scene builds. It checks that every
 * word reads back its own letters from its recorded wheels, segments and wheel positions, and that
 * CheckWord accepts a listed word and rejects an unlisted one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	[Theory]
	[InlineData(1)]
	[InlineData(1000)]
	public void LevelsLoadAndEveryWordSpellsAlongItsPath(int levelNumber) {
		Runner r = Harness.Fresh();
		Player.LoadLevelNow("WordFinder");   // the board as the start builds it
		Board board = Player.Objects.Select(o => o.GetComponent<Board>()).First(b => b != null);
		var level = new Level(board);
		Assert.True(level.LoadLevelFromFile(new PlayersGame { levelNumber = levelNumber }, BaseGameModeController.GameMode.BrainGame));
		Assert.True(level.numWordsInLevel > 0);
		Assert.Equal(level.numWordsInLevel, level.levelWordData.Count);
		foreach (WordData word in level.levelWordData.Values) {
			string spelt = "";
			for (int k = 0; k < word.wordLen; k++) {
				Wheel wheel = board.wheelScripts[word.wheelIDS[k]];
				// Each letter comes from the segment as it would sit with its wheel at the word's
				// stored position, not the wheel's current turn. letterCode 0 gives 'A'.
				spelt += (char)('A' + wheel.GetSegAccountingForWheelPos(word.segIDS[k], word.wheelPositions[word.wheelIDS[k]]).letterCode);
			}
			Assert.Equal(word.word, spelt);
		}
		int result = 0;
		string any = level.levelWordData.Keys.First();
		level.CheckWord(any, ref result);
		Assert.Equal(Level.SUBMIT_STATE_WORD_SUBMITTED, result);
		level.CheckWord("QZXQ", ref result);
		Assert.Equal(Level.SUBMIT_STATE_WORD_NOT_FOUND, result);
	}
}
