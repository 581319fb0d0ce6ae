/*
 * Static per-player persistence built on file paths in Pathing.garraniaSaveDir. Each path is a
 * prefix followed by the player's name. SetPlayersName rebuilds these paths for a new name, loads
 * the unplayed-level list and preferences, and records the name in the last-player file. Until a
 * name is set, the player paths are null, so the file methods need SetPlayersName or
 * EnsureLastPlayerFromFileLoaded first. The saved game, preferences and level order are separate
 * binary files. Most read failures are swallowed, leaving the current or default values.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System;
using System.Collections.Generic;

public class SaveGame
{
	public const int USER_WANTS_UNKNOWN = 0;
	public const int USER_WANTS_RANDOM_LEVEL = 1;
	public const int USER_WANTS_RESUME_LEVEL = 3;


	public static bool playersFullScreenMode = false;
	public static bool playersFullDictionary = false;
	/// <summary>
	/// These defaults stand until LoadPlayersPreferences reads a file; on disk the volumes are
	/// whole percentages.
	/// </summary>
	public static float playersSFXVolume = 0.75f;
	public static float playersMusicVolume = 0.25f;
	public static int timeLimit;
	public static BaseGameModeController.GameMode gameMode;

	private const string LAST_PLAYER_FILE_NAME = "garrania-n";
	private const string PLAYERS_PREFS_PREFIX = "garrania-p-";
	private const string BG_SAVE_PREFIX = "garrania-s-";
	private const string UNPLAYED_LEVELS_PREFIX = "garrania-u-";
	
	private static string lastNameFileNamePath;
	private static string playersName;
	private static string playersSavePath;
	private static string playersPrefsPath;
	private static string unplayedLevelsPath;
	
	private static List<int> unplayedLevelsList;
	/// <summary>
	/// Shared by every path builder; each builder resets Length to 0 and returns a fresh string, so
	/// one result does not affect the next.
	/// </summary>
	private static StringBuilder strB = new StringBuilder(500);
	
	/// <summary>
	/// Holds the result of the last CheckSaveAvailable call; DeleteSave does not update it.
	/// </summary>
	public static bool saveAvailable;
	
	public static int loadLevelMode = USER_WANTS_UNKNOWN;
						
	/// <summary>
	/// Builds the last-player path once, before the first use of any static member.
	/// </summary>
	static SaveGame()
	{
			lastNameFileNamePath = GenerateLastPlayerFileName();
	}
	
	public static bool EnsureLastPlayerFromFileLoaded()
	{
		// Returns true only when the name read from file differs from the current name, so the
		// first call loads everything and later calls do nothing.
		return SetPlayersName(GetLastPlayerNameFromFile());
	}
	
	//call when signing in a new player
	public static bool SetPlayersName(string name)
	{
		// The name is trimmed, and an empty result becomes "PLAYER". Unlike
		// GetLastPlayerNameFromFile, this method does not cut the name to 10 characters.
		name = name.Trim();
		
		if (name == null || name == String.Empty)
			name = "PLAYER";
		
		// The paths must be set before GetLevelsUnplayedList, CheckSaveAvailable and
		// LoadPlayersPreferences, since each of them reads one. Setting the same name again
		// returns false and reloads nothing.
		if (playersName != name) {
			playersName = name;
			playersSavePath = GetPlayersSaveFilePath();
			playersPrefsPath = GeneratePlayersPrefsFileName();
			unplayedLevelsPath = GenerateLevelsUnplayedPath();
			unplayedLevelsList = GetLevelsUnplayedList();

			SavePlayersNameAsLastPlayerToDisk();
			CheckSaveAvailable();	
			LoadPlayersPreferences();
			return true;
		} else {
			return false;
		}
	}
	

	
	public static bool CheckSaveAvailable()
	{
		return saveAvailable = File.Exists(playersSavePath);
	}
	
	/// <summary>
	/// Returns false only when File.Delete throws; call CheckSaveAvailable afterwards to refresh
	/// saveAvailable.
	/// </summary>
	public static bool DeleteSave()
	{
		bool succeeded = true;
		
		try {
			File.Delete(playersSavePath);
		} catch {
			succeeded = false;
		}
		
		return succeeded;
	}
	
	public static string GetPlayersName()
	{			
		return playersName;
	}
	
	public static void DeleteAllSaves()
	{
		OIUtils.DeleteAllFilesInDirectory(Pathing.garraniaSaveDir);
	}
	
	private static string GeneratePlayersPrefsFileName()
	{
		//Assumes strB has beem initialized to the maximun possible size for any filename
		
		strB.Length = 0;
		strB.Append(Pathing.garraniaSaveDir);
		strB.Append(PLAYERS_PREFS_PREFIX);
		strB.Append(playersName);
		return strB.ToString();
	}
	
	private static void LoadPlayersPreferences()
	{		
		try {
			// The file holds two flag bytes (0 means false), then two Int32 percentages: a stored
			// 75 becomes 0.75. On any error the exception is swallowed, and the fields read before
			// the failure keep their new values.
			using (BinaryReader bReader = new BinaryReader(File.Open(playersPrefsPath, FileMode.Open)))
			{
				playersFullScreenMode	=(bReader.ReadByte() == 0 ?false:true);
				playersFullDictionary	=(bReader.ReadByte() == 0 ?false:true);
				playersSFXVolume		=bReader.ReadInt32()/100.0f;
				playersMusicVolume		=bReader.ReadInt32()/100.0f;
			}
		} catch (System.Exception) {
		}
	}
	
				
	public static bool PrefFilesExists()
	{
	    return File.Exists(playersPrefsPath);
	}
	
	public static bool SavePlayersPreferences()
	{
		bool succeeded = true;
		
		try {
			using (BinaryWriter bWriter = new BinaryWriter(File.Open(playersPrefsPath, FileMode.Create)))
			{
				bWriter.Write((byte)	(playersFullScreenMode	?1:0));
				bWriter.Write((byte)	(playersFullDictionary	?1:0));
				// The cast truncates, so a volume of 0.759 is stored as 75.
				bWriter.Write((int)		(playersSFXVolume*100));
				bWriter.Write((int)		(playersMusicVolume*100));
			}
		} catch (Exception) {
			succeeded = false;
		}
	
		return succeeded;
	}

	public static bool SaveFullScreenMode(bool mode)
	{
		bool succeeded = true;
		playersFullScreenMode = mode;
		
		try {
			// OpenOrCreate does not truncate, so only the first byte of an existing preferences
			// file is overwritten and the rest is kept. A new file holds just this byte, so a
			// later LoadPlayersPreferences sets fullscreen and then fails on the second byte.
			using (BinaryWriter bWriter = new BinaryWriter(File.Open(playersPrefsPath, FileMode.OpenOrCreate)))
			{
				bWriter.Write((byte)(playersFullScreenMode	?1:0));
			}
		} catch (Exception) {
			succeeded = false;
		}
	
		return succeeded;
	}


	private static string GenerateLastPlayerFileName()
	{
		//Assumes strB has beem initialized to the maximun possible size for any filename
		
		strB.Length = 0;
		strB.Append(Pathing.garraniaSaveDir);
		strB.Append(LAST_PLAYER_FILE_NAME);
			return strB.ToString();
	}
	
	/// <summary>
	/// Reads only the first line, trims it and cuts it to 10 characters: "  ABCDEFGHIJKL" becomes
	/// "ABCDEFGHIJ". A missing file, a read error or a blank line gives "PLAYER".
	/// </summary>
	private static string GetLastPlayerNameFromFile()
	{
		string returnStr = null;
		
		try {
			using (StreamReader sReader = new StreamReader(lastNameFileNamePath))
			{
				returnStr = sReader.ReadLine();
			}
		} catch (Exception) {
		}
		
		if (returnStr != null)
		{
			returnStr = returnStr.Trim();
			if (returnStr.Length > 10)
				returnStr = returnStr.Substring(0, 10);
		}
		
		if (returnStr == null || returnStr == String.Empty)
			returnStr = "PLAYER";
		
		return returnStr;
	}
	
	private static void SavePlayersNameAsLastPlayerToDisk()
	{
		try {
			// FileMode.Create replaces the old name, which is written with no line break. Failures
			// are ignored.
			using (StreamWriter sWriter = new StreamWriter(File.Open(lastNameFileNamePath, FileMode.Create)))
			{
				sWriter.Write(playersName);
			}
		} catch (Exception) {
		}
	}
	
	
	private static string GenerateLevelsUnplayedPath()
	{
		//Assumes strB has beem initialized to the maximun possible size for any filename
		
		strB.Length = 0;
		strB.Append(Pathing.garraniaSaveDir);
		strB.Append(UNPLAYED_LEVELS_PREFIX);
		strB.Append(playersName);
		return strB.ToString();
	}
		
	public static string GetPlayersSaveFilePath()
	{
		//Assumes strB has beem initialized to the maximun possible size for any filename
		
		strB.Length = 0;
		strB.Append(Pathing.garraniaSaveDir);
		strB.Append(BG_SAVE_PREFIX);
		strB.Append(playersName);
		return strB.ToString();
	}
	
		
	public static bool SaveGameToDisk(PlayersGame playersGame)
	{
		bool succeeded = true;
		
		try {
			// The order must match LoadGameFromDisk. Found and suggested words are stored as a
			// count followed by each word's listIndex.
			using (BinaryWriter bWriter = new BinaryWriter(File.Open(playersSavePath, FileMode.Create)))
			{
				bWriter.Write(Globals.DATA_VERSION);
				bWriter.Write(Globals.GAME_VERSION);
				bWriter.Write(playersGame.levelNumber);
				bWriter.Write(playersGame.saveTime);
				for (int i=0; i < Board.NUM_WHEELS; i++)
					bWriter.Write(playersGame.savedWheelPos[i]);
				bWriter.Write((byte)(playersGame.revealUsed ?1:0));
				bWriter.Write(playersGame.highestScoringWordPreRevealIndex);
				bWriter.Write(playersGame.scorePreReveal);
				bWriter.Write(playersGame.numWordsFoundPreReveal);
				bWriter.Write(playersGame.totalLenAllWordsPreReveal);
				bWriter.Write(playersGame.numWordsFound);
				for (int i=0; i < playersGame.numWordsFound; i++)
					bWriter.Write(playersGame.wordsFoundRefs[i].listIndex);
				bWriter.Write(playersGame.numWordsSuggested);
				for (int i=0; i < playersGame.numWordsSuggested; i++)
					bWriter.Write(playersGame.wordsSuggestedRefs[i].listIndex);
				bWriter.Write(playersGame.guidStr);
				
			}
		} catch (Exception) {
			succeeded = false;
		}

		return succeeded;
	}
	
	public static bool LoadGameFromDisk(PlayersGame playersGame)
	{
		bool succeeded = true;
		
		try {
			using (BinaryReader bReader = new BinaryReader(File.Open(playersSavePath, FileMode.Open)))
			{
				playersGame.dataVersionLoaded = bReader.ReadInt32();
				playersGame.gameVersionLoaded = bReader.ReadInt32();
				playersGame.levelNumber = bReader.ReadInt32();
				playersGame.saveTime = bReader.ReadUInt32();
				for (int i=0; i < Board.NUM_WHEELS; i++)
					playersGame.savedWheelPos[i] = bReader.ReadInt32();
				playersGame.revealUsed						= (bReader.ReadByte() == 0 ?false:true);
				playersGame.highestScoringWordPreRevealIndex= bReader.ReadInt32();
				playersGame.scorePreReveal					= bReader.ReadInt32();
				playersGame.numWordsFoundPreReveal			= bReader.ReadInt32();
				playersGame.totalLenAllWordsPreReveal		= bReader.ReadInt32();

				// The word lists come back as raw index arrays in the resume fields, not as the
				// refs that were written. The two version numbers are read but not checked here.
				int count = bReader.ReadInt32();
				playersGame.resumeWordsFoundIndexes = new int[count];

				for (int i=0; i<count; i++)
					playersGame.resumeWordsFoundIndexes[i] = bReader.ReadInt32();

				count = bReader.ReadInt32();
				playersGame.resumeWordsSuggestedIndexes = new int[count];

				for (int i=0; i<count; i++)
					playersGame.resumeWordsSuggestedIndexes[i] = bReader.ReadInt32();
				
				playersGame.guidStr = bReader.ReadString();
			}
		} catch (Exception) {
			succeeded = false;
		}

		return succeeded;
	}
	
	/// <summary>
	/// Builds the same path as GenerateLevelsUnplayedPath but does not change unplayedLevelsPath.
	/// </summary>
	public static string GeneratePlayersBoardsUnplayedPath()
	{
		strB.Length = 0;
		strB.Append(Pathing.garraniaSaveDir);
		strB.Append(UNPLAYED_LEVELS_PREFIX);
		strB.Append(playersName);
		return strB.ToString();
	}
	
	/// <summary>
	/// Takes the last level from the list and saves the rest, so the order survives restarts.
	/// Example: for the list 4, 1, 3, it returns 3 and saves 4, 1. An empty list is refilled with a
	/// new shuffle first.
	/// </summary>
	public static int GetNextLevelToPlayAndSave()
	{
		if (unplayedLevelsList.Count == 0)
			unplayedLevelsList = GenerateRandomUnplayedList();

		int takenLastIndex = unplayedLevelsList.Count - 1;
		int levelNum = unplayedLevelsList[takenLastIndex];
		unplayedLevelsList.RemoveAt(takenLastIndex);
		SaveIntListToFile(unplayedLevelsPath, unplayedLevelsList);
		return levelNum;
	}
	
	
	/// <summary>
	/// Writes raw Int32 values with no count header; the reader works out the count from the file
	/// length.
	/// </summary>
	private static bool SaveIntListToFile(string fileNamepath, List<int> list)
	{
		bool succeeded = true;
		try {
			using (BinaryWriter bWriter = new BinaryWriter(File.Open(fileNamepath, FileMode.Create)))
			{
				for (int i=0; i<list.Count; i++)
					bWriter.Write(list[i]);
			}
		} catch (Exception) {
			succeeded = false;
		}
				
		return succeeded;
	}
	
	
	private static List<int> GetLevelsLeftToPlayFromFile(string fileNamePath)
	{
		List<int> list = new List<int>(Level.NUM_BOARDS);
		
		try {
			using (BinaryReader bReader = new BinaryReader(File.Open(fileNamePath, FileMode.Open)))
			{
				int i = 0;
				const int stride = 4;
				// Reads one Int32 for each 4 bytes of length. A missing file gives an empty list.
				// A truncated tail throws at its last read, and the catch keeps the values read so
				// far.
				int fileLength = (int)bReader.BaseStream.Length;
				while (i < fileLength)
				{
					list.Add(bReader.ReadInt32());
					i += stride;
				}
				
			}
		} catch (Exception) {
		}
								
		return list;
	}
	
	private static List<int> GetLevelsUnplayedList()
	{
		List<int> returnList;
		
		returnList = GetLevelsLeftToPlayFromFile(unplayedLevelsPath);
		
		// An empty or missing list is replaced by a new shuffle, which reaches disk only at the
		// next GetNextLevelToPlayAndSave.
		if (returnList.Count == 0)
			returnList = GenerateRandomUnplayedList();

		return returnList;
	}
		
	private static List<int> GenerateRandomUnplayedList()
	{
		// Fills the list with 1 to NUM_BOARDS, then swaps each position with an index drawn from
		// OIUtils.GetRandomNumber(0, count - 1).
		int count = Level.NUM_BOARDS;
		List<int> list = new List<int>(count);
		
		for (int i=0; i<count; i++) 
			list.Add(i + 1);
		
		int tmp;
		int swapIndex;
		for (int i=0; i<count; i++)
		{
			tmp 				= list[i];
			swapIndex			= OIUtils.GetRandomNumber(0, (count - 1));
			list[i]				= list[swapIndex];
			list[swapIndex]		= tmp;
		}
		
		return list;
	}
}
