/*
 * Keeps a fixed-length array of entries in descending val order and stores it as a binary file.
 * The constructor loads that file, or blanks every entry if the file is missing, unreadable, has
 * another version byte or has another entry count. Submissions find the first slot whose val is
 * not above the new value, and InsertAt places the new score there. InsertAt reuses the last entry
 * object, so the lowest score drops off and the length never changes. RemoveEntry does the
 * reverse, blanking an entry and moving it to the end. Changes reach disk only through Save, which
 * writes when modified is set or force is passed.
 */
using System.IO;
using System;


public class HighScoreTable
{	
	/// <summary>
	/// Written as the first byte of the file; LoadDataFromFile rejects any file whose first byte
	/// differs, and the constructor then blanks the table.
	/// </summary>
	private const byte HIGH_SCORE_VERSION_NUMBER = 1;

	const String mainGameGCID			= "MainGameID";
	
	const String tc5minGCID				= "TimeChallenge5MinID";
	const String tc10minGCID			= "TimeChallenge10MinID";
	const String tc15minGCID			= "TimeChallenge15MinID";
	const String tc30minGCID			= "TimeChallenge30MinID";
	
	const String fml5minGCID			= "FollowMyLead5MinID";
	const String fml10minGCID			= "FollowMyLead10MinID";
	const String fml15minGCID			= "FollowMyLead15MinID";
	const String fml30minGCID			= "FollowMyLead30MinID";
	
	const String wf5minGCID				= "WordFinder5MinID";
	const String wf10minGCID			= "WordFinder10MinID";
	const String wf15minGCID			= "WordFinder15MinID";
	const String wf30minGCID			= "WordFinder30MinID";
	
	/// <summary>
	/// Indexed by (int)TableType, so its order must match TableType. The three tables of one mode
	/// and duration share an ID: TimeChallengeScore5Min, TimeChallengeNumberOfWords5Min and
	/// TimeChallengeHighestRating5Min all map to tc5minGCID, and the first five types all map to
	/// mainGameGCID.
	/// </summary>
	static String[] gameCentreIDStrArray = new String[(int) TableType.Len]
	{mainGameGCID, mainGameGCID, mainGameGCID, mainGameGCID, mainGameGCID,
			tc5minGCID, tc5minGCID, tc5minGCID, tc10minGCID, tc10minGCID, tc10minGCID, tc15minGCID, tc15minGCID, tc15minGCID, tc30minGCID, tc30minGCID, tc30minGCID,
			fml5minGCID, fml5minGCID, fml5minGCID, fml10minGCID, fml10minGCID, fml10minGCID, fml15minGCID, fml15minGCID, fml15minGCID, fml30minGCID, fml30minGCID, fml30minGCID,
			wf5minGCID, wf5minGCID, wf5minGCID, wf10minGCID, wf10minGCID, wf10minGCID, wf15minGCID, wf15minGCID, wf15minGCID, wf30minGCID, wf30minGCID, wf30minGCID};
		

	/// <summary>
	/// Highest val first; the array and its entry objects are created once in the constructor, and
	/// every later change only reorders or overwrites them.
	/// </summary>
	public HighScoreEntry[] entries;
	public string titleText;
	public int titleSpriteFrameNum;
	public string valColumnHeaderText;
	
	private String filePath; 

	public TableType tableType;
	
	/// <summary>
	/// Set by SubmitValue and SubmitEntryUniqueNameString when they insert, and cleared by Save.
	/// </summary>
	private bool modified;
	/// <summary>
	/// True when at least one entry holds a real score; BlankAllEntries clears it and InsertAt sets
	/// it.
	/// </summary>
	public bool hasData;
	public bool showOnScreen;
	public string gameCentreIDStr;
	
	/// <summary>
	/// The entries must be allocated before LoadDataFromFile runs, because the loader fills the
	/// existing objects rather than creating new ones.
	/// </summary>
	public HighScoreTable(String filePath, String titleText, String valColumnHeaderText, int titleSpriteFrameNum, int numEntries, TableType tableType)
	{		
		this.filePath = filePath;
		this.titleText = titleText;
		this.valColumnHeaderText = valColumnHeaderText;
		this.titleSpriteFrameNum = titleSpriteFrameNum;
		this.tableType = tableType;

		modified = false;
		showOnScreen = false;
		hasData = false;

		entries = new HighScoreEntry[numEntries];
		for (int i=0; i<numEntries; i++)
			entries[i] = new HighScoreEntry();

		// A failed load can leave some entries filled from a partial read, so every entry is
		// blanked rather than keeping the partial data.
		if (!LoadDataFromFile())
			BlankAllEntries();
		
		// Blank entries carry an empty guid, so any non-empty guid means a loaded row holds real
		// data.
		for (int i=0; i<entries.Length; i++) {
			if (entries[i].guid.Length > 0) {
				hasData = true;
				break;
			}
		}
		
		// tableType must lie below TableType.Len, or this index throws.
		gameCentreIDStr = gameCentreIDStrArray[(int) tableType];
	}
	
	
	/// <summary>
	/// The result of SaveDataToFile is not checked, so modified is cleared whether or not the write
	/// succeeded.
	/// </summary>
	public void Save(bool force)
	{
		if (modified || force)
		{
			SaveDataToFile();
			modified = false;
		}	
	}

			
	/// <summary>
	/// Rewrites thisGame on every entry: true exactly where the guid matches, false elsewhere, so
	/// marks from any earlier game are cleared.
	/// </summary>
	public void MarkEntriesAsThisGame(String guidStr)
	{
		for (int i=0; i<entries.Length; i++)
			entries[i].thisGame = entries[i].guid.Equals(guidStr);
	}
		
	/// <summary>
	/// Blanks the entries in memory first, so the table is empty even if the delete throws. The
	/// method returns false only when File.Delete throws; a missing file does not make File.Delete
	/// throw.
	/// </summary>
	public bool ClearTableAndDeleteSaveFile()
	{
		bool succeeded = true;
		
		BlankAllEntries();

		try {
			File.Delete(filePath);
		} catch {
			succeeded = false;
		}
		
		return succeeded;
	}
	
	
	/// <summary>
	/// A tie counts as qualifying. With vals 50, 20, 1, a value of 5 qualifies. With vals 50, 20,
	/// 10, the same value does not.
	/// </summary>
	public bool ValueWouldBeAdded(int val)
	{
		for (int i=0; i<entries.Length; i++) 
		{
			if (val >= entries[i].val)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Refuses an exact repeat: the same value with the word in strAdd and the player in strName
	/// already listed. Without such a repeat, it gives the same answer as ValueWouldBeAdded.
	/// </summary>
	public bool ValueWouldBeAddedHighestScoringWord(int val, String strWord, String strPlayer)
	{
		bool scoreAdded = true;
		
		if (ValueWouldBeAdded(val)) {
			for (int i=0; i<entries.Length; i++) {
				if (val == entries[i].val && strWord.Equals(entries[i].strAdd) && strPlayer.Equals(entries[i].strName)) {
					scoreAdded = false;
					break;
				}
			}
		} else {
			scoreAdded = false;
		}
		
		return scoreAdded;
	}
	
	/// <summary>
	/// Inserts before the first entry whose val is less than or equal to the new value, so a tie
	/// lands above the existing equal score. If every entry is higher, nothing changes and modified
	/// stays unset. A null str shows the number itself.
	/// </summary>
	public void SubmitValue(String nameString, int val, String strAdd, String str, String guidStr) 
	{
		for (int i=0; i<entries.Length; i++)
		{
			if (val >= entries[i].val) 
			{
				InsertAt(val, (str == null ?val.ToString():str), strAdd, nameString, guidStr, i);
				modified = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// After RemoveEntry, the next entry has shifted into slot i, so i-- checks that slot again.
	/// The blanked entry goes to the end with thisGame false, so it is never matched again. This
	/// method does not set modified.
	/// </summary>
	public void RemoveAllScoresForPlayerThisGame(String nameString)
	{
		for (int i=0; i<entries.Length; i++) {
			if (nameString.Equals(entries[i].strName) && entries[i].thisGame) { 
				RemoveEntry(i);
				i--;
			}
		}
	}
	

	/// <summary>
	/// Keeps at most one entry for a name, either among this game's entries or among all of them
	/// when allGames is set. The search below finds i, the insertion slot, with the same tie rule
	/// as SubmitValue.
	/// </summary>
	public void SubmitEntryUniqueNameString(String nameString, int val, String valStr, String guidStr, bool allGames, bool onlyOneScore)
	{
		if (onlyOneScore)
			RemoveAllScoresForPlayerThisGame(nameString);
		
		int i;
		
		for (i=0; i<entries.Length; i++)
		{
			if (val >= entries[i].val) 
				break;
		}
		
		// The value is below every entry, so it would not make the table.
		if (i == entries.Length) 
			return;
		
		int j;
		
		// If the same name already ranks at or above the slot and that entry counts (from this
		// game, or allGames is set), the new, lower score is dropped.
		for (j=0; j<i; j++)
		{
			if (nameString.Equals(entries[j].strName))
			{
				if (entries[j].thisGame || allGames)
					return;
			}
		}
		
		// Entries for the name below the slot are removed. The j-- rechecks the entry that shifted
		// up. Removals below i never move slot i.
		for (j=i; j<entries.Length; j++)
		{
			if (nameString.Equals(entries[j].strName))
			{
				if (entries[j].thisGame || allGames)
				{
					RemoveEntry(j);
					j--;
				}
			}
		}
		
		// The name is stored as both strAdd and strName.
		InsertAt(val, (valStr == null ?val.ToString():valStr), nameString, nameString, guidStr, i);
		modified = true;
	}
	
	//private methods
	private bool LoadDataFromFile()
	{
		// Reads what SaveDataToFile writes, in the same order: a version byte, an Int32 entry
		// count, then per entry strName, strVal and strAdd strings, an Int32 val and a guid
		// string. Any mismatch or read error returns false.
		bool succeeded = true;
		
		try {
			using (BinaryReader bReader = new BinaryReader(File.Open(filePath, FileMode.Open)))
			{
				byte highScoreDataVersionInFile;
				highScoreDataVersionInFile = bReader.ReadByte();
				// The throw only routes to the catch below, which reports failure.
				if (highScoreDataVersionInFile != HIGH_SCORE_VERSION_NUMBER) throw new Exception();	//Don't handle this properly, just want to blank file
					
				int numEntriesInFile = bReader.ReadInt32();
				// A file written for a table of another length is rejected rather than truncated
				// or padded.
				if (entries.Length != numEntriesInFile) throw new Exception();
				
				for (int i=0; i<entries.Length; i++)
				{
					entries[i].strName				= bReader.ReadString();
					entries[i].strVal				= bReader.ReadString();
					entries[i].strAdd				= bReader.ReadString();
					entries[i].val					= bReader.ReadInt32();
					entries[i].guid					= bReader.ReadString();
					// thisGame is not stored, so every loaded row starts as not from this game.
					entries[i].thisGame = false;
				}
			}
		} catch (Exception) {
			succeeded = false;
		}

		return succeeded;
	}

		
	/// <summary>
	/// FileMode.Create truncates any old file, and the field order must stay in step with
	/// LoadDataFromFile. Failures are caught and reported only through the return value.
	/// </summary>
	private bool SaveDataToFile()
	{
		bool succeeded = true;
		
		try {
			using (BinaryWriter bWriter = new BinaryWriter(File.Open(filePath, FileMode.Create)))
			{
				bWriter.Write(HIGH_SCORE_VERSION_NUMBER);
				bWriter.Write(entries.Length);
				
				for (int i=0; i<entries.Length; i++)
				{
					bWriter.Write(entries[i].strName);
					bWriter.Write(entries[i].strVal);
					bWriter.Write(entries[i].strAdd);
					bWriter.Write(entries[i].val);
					bWriter.Write(entries[i].guid);
				}
				
			}
		} catch (Exception) {
			succeeded = false;
		}

		return succeeded;
	}
	

	
	private void BlankEntry(HighScoreEntry entry)
	{
		// Blank rows hold 1, not 0, so a value of 0 or below never qualifies for a blank slot,
		// while any value of 1 or more fills one.
		entry.val = 1;
		entry.thisGame = false;
		
		entry.strName = String.Empty;
		entry.strVal = String.Empty;
		entry.strAdd = String.Empty;
		entry.guid = String.Empty;
	}
	
	private void BlankAllEntries()
	{
		// Blanks every guid, which is why hasData can be cleared here directly.
		hasData = false;
		for (int i=0; i<entries.Length; i++)
		{
			BlankEntry(entries[i]);
		}
	}
	   
	/// <summary>
	/// Reuses the last (lowest) entry object, overwrites it with the new score, shifts entries down
	/// from startPos and places the object at startPos. Example: with A90, B50, C20 and 60 inserted
	/// at 1, C's object becomes 60, and the order becomes A90, 60, B50.
	/// </summary>
	private void InsertAt(int val, string strVal, String strAdd, String strName, String guidStr, int startPos)
	{
		int endIndex = entries.Length - 1;
		
		HighScoreEntry entry = entries[endIndex];
		entry.strName		= strName;
		entry.strVal		= strVal;
		entry.strAdd		= strAdd;
		entry.val			= val;
		entry.guid			= guidStr;
		entry.thisGame		= true;
		
		for (int j=endIndex; j > startPos; j--)
			entries[j] = entries[j - 1];
		
		entries[startPos] = entry;

		hasData = true;
	}
	
	private void RemoveEntry(int position)
	{
		// The removed object is blanked and moved to the end rather than discarded. Example: with
		// A90, B50, C20, removing position 0 gives B50, C20, blank.
		HighScoreEntry toBlank = entries[position];
		BlankEntry(toBlank);
		
		for (int i = position; i < entries.Length - 1; i++)
			entries[i] = entries[i + 1];
		
		entries[entries.Length - 1] = toBlank;
	}
	
	/// <summary>
	/// The stats popup's high-score pages, one for each TableType and in its order; Len sizes the table array.
	/// </summary>
	public enum PageNum
	{
		cumulative_rating, cumulative_word, brain_score, brain_num, brain_rating,
		tc5_score, tc5_num, tc5_rating, tc10_score, tc10_num, tc10_rating,
		tc15_score, tc15_num, tc15_rating, tc30_score, tc30_num, tc30_rating,
		fml5_score, fml5_num, fml5_rating, fml10_score, fml10_num, fml10_rating,
		fml15_score, fml15_num, fml15_rating, fml30_score, fml30_num, fml30_rating,
		wf5_score, wf5_num, wf5_rating, wf10_score, wf10_num, wf10_rating,
		wf15_score, wf15_num, wf15_rating, wf30_score, wf30_num, wf30_rating,
		Len
	};

	/// <summary>
	/// Its order must match gameCentreIDStrArray and PageNum. Len, 41, is the count of table types
	/// and sizes that array.
	/// </summary>
	public enum TableType
	{
		HighestRating, HighestScoringWord, BrainGameScore, BrainGameNumberOfWords, BrainGameHighestRating,
		TimeChallengeScore5Min, TimeChallengeNumberOfWords5Min, TimeChallengeHighestRating5Min,
		TimeChallengeScore10Min, TimeChallengeNumberOfWords10Min, TimeChallengeHighestRating10Min,
		TimeChallengeScore15Min, TimeChallengeNumberOfWords15Min, TimeChallengeHighestRating15Min,
		TimeChallengeScore30Min, TimeChallengeNumberOfWords30Min, TimeChallengeHighestRating30Min,
		FollowMyLeadScore5Min, FollowMyLeadNumberOfWords5Min, FollowMyLeadHighestRating5Min,
		FollowMyLeadScore10Min, FollowMyLeadNumberOfWords10Min, FollowMyLeadHighestRating10Min,
		FollowMyLeadScore15Min, FollowMyLeadNumberOfWords15Min, FollowMyLeadHighestRating15Min,		
		FollowMyLeadScore30Min, FollowMyLeadNumberOfWords30Min, FollowMyLeadHighestRating30Min,	
		WordFinderScore5Min, WordFinderNumberOfWords5Min, WordFinderHighestRating5Min,
		WordFinderScore10Min, WordFinderNumberOfWords10Min, WordFinderHighestRating10Min,
		WordFinderScore15Min, WordFinderNumberOfWords15Min, WordFinderHighestRating15Min,		
		WordFinderScore30Min, WordFinderNumberOfWords30Min, WordFinderHighestRating30Min, Len		
	};
}
