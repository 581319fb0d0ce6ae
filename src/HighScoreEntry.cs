/// <summary>
/// One high-score row; HighScoreTable saves every field except thisGame, which flags rows from the
/// current game.
/// </summary>
public class HighScoreEntry {
	public string strName;
	public string strVal;
	public string strAdd;
	public int val;
	public bool thisGame;
	public string guid;
}
