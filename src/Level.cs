using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Holds one level's findable words, parsed from a bit-packed block in the level data file, plus
/// per-length counts, point totals and hint lists.
/// </summary>
public class Level
{
	// constants for CheckWord function
	public const int SUBMIT_STATE_INVALID					= 0;
	public const int SUBMIT_STATE_WORD_NOT_FOUND			= 1;
	public const int SUBMIT_STATE_WORD_ALREADY_SUBMITTED	= 2;
	public const int SUBMIT_STATE_WORD_SUBMITTED			= 3;
	public const int SUBMIT_STATE_WORD_INCORRECT_LEN		= 4;


	// ***********************************************************
	// board and file constants
	public const int NUM_BOARDS						= 1000;
	private const int NUM_WHEELS					= 7;
	private const int NUM_SEGMENTS					= 6;
	private const int NUM_BOARD_SEGMENTS			= NUM_WHEELS * NUM_SEGMENTS;
	private const int MAX_NUM_JUMPS					= 7;

	private const int DIRECTION_ANTICLOCKWISE		= 0;
	private const int DIRECTION_CLOCKWISE			= 1;
	/// <summary>
	/// Indexed [fromWheel][toWheel]: the segment on fromWheel that links to toWheel, or -1 where
	/// the two wheels share no link. Wheel 4 links to all six others.
	/// </summary>
	private static int[][] jumpDestSegsLUT = new int[][] {
											new int[]{-1,1,-1,3,2,-1,-1},
											new int[]{4,-1,2,-1,3,-1,-1},
											new int[]{-1,5,-1,-1,4,3,-1},
											new int[]{0,-1,-1,-1,1,-1,2},
											new int[]{5,0,1,4,-1,2,3},
											new int[]{-1,-1,0,-1,5,-1,4},
											new int[]{-1,-1,-1,5,0,1,-1}
										};
	/// <summary>
	/// Points per letter code, code 0 being 'A'; 26 entries, so a letter code must stay in 0..25.
	/// </summary>
	private static int[] letterPoints = new int[] {
											1,3,3,2,1,4,2,4,1,8,5,2,3,1,1,3,10,1,1,1,1,4,4,8,4,10
										};

	// bit values for storing in level files
	private const int FILE_HEADER_BYTES		= 7;

	/// <summary>
	/// Field widths in bits, read in this order per word: length, suggestible, banned, start
	/// segment, start direction, jump count, then each jump's wheel and direction, then one wheel
	/// position per wheel used.
	/// </summary>
	private const uint BITS_NUM_WORDS		= 12;
	private const uint BITS_BOARD_LETTER	= 5;
	
	private const uint BITS_WORD_LENGTH		= 4;
	private const uint BITS_SUGGESTABLE		= 1;
	private const uint BITS_BANNED			= 1;

	/// <summary>
	/// Six bits hold wheel*6+segment, values 0..41 for seven wheels of six segments.
	/// </summary>
	private const uint BITS_START_SEG		= 6;
	private const uint BITS_START_DIR		= 1;
	private const uint BITS_NUM_JUMPS		= 3;
	private const uint BITS_JUMP			= 3;
	private const uint BITS_JUMP_DIR		= 1;
	private const uint BITS_WHEEL			= 3;

	private const int SMALL_WORD_LENGTH_INCLUSIVE	= 5;
	private const int MEDIUM_WORD_LENGTH_INCLUSIVE	= 9;

	public const int SHORT_WORD		= 0;
	public const int MEDIUM_WORD	= 1;
	public const int LONG_WORD		= 2;


	// ***********************************************************
	// instance vars
	public int					numWordsInLevel;
	public int					numNonBannedWordsInALevel;
	/// <summary>
	/// Indexed by word length; sixteen entries because BITS_WORD_LENGTH gives lengths 0..15.
	/// </summary>
	public int[]				numWordsOfLength				= new int[16];
	public int[]				numWordsOfLengthNotBanned		= new int[16];
	public int					levelNumber;
	
	public Dictionary<string,WordData>	levelWordData;			// hashtable for lookup of level word data
	public WordData[]					levelWordDataIndexed;	// array of all word data for levels indexed by list position, used to add words to games for resume

	public List<WordData>				suggestibleLongWords;
	public List<WordData>				suggestibleMediumWords;
	public List<WordData>				suggestibleShortWords;
	public List<WordData>				notSuggestibleLongWords;
	public List<WordData>				notSuggestibleMediumWords;
	public List<WordData>				notSuggestibleShortWords;

	public int							totalPointsValue;
	public int							totalPointsNotBanned;

	private Board 						boardRef;


	// static var so that Level classes dont need to know the fileversion of the data
	static int							versionNumberOfDataFile		= -1;


	// ***********************************************************
	// default constructor
	public Level (Board boardRef)
	{
		this.boardRef = boardRef;
	}


	// ***********************************************************
	// static constructor
	static Level ()
	{
		// read the version number of the level data files
		try
		{
			using (BinaryReader br = new BinaryReader(File.Open(Pathing.levelDataFile, FileMode.Open, FileAccess.Read)))
			{
				versionNumberOfDataFile = br.ReadByte();
			}
		}
		catch (Exception)
		{
		}
	}


	// ***********************************************************
	public static int GetDataFileVersion()
	{
		return versionNumberOfDataFile;
	}


	// ***********************************************************
	// returns largest word len of suggestible words in this level
	public int GetLongestWordLength()
	{
		// Scans down from 15 and stops above 0; if no non-banned word has any length from 1 to 15,
		// 15 is returned.
		for (int i=15; i>0; --i)
		{
			if (numWordsOfLengthNotBanned[i] != 0)
				return i;
		}
		return 15;
	}


	// ***********************************************************
	// load up the level from the binary level file
	public bool LoadLevelFromFile (PlayersGame playersGame, BaseGameModeController.GameMode gameMode)
	{
		this.levelNumber = playersGame.levelNumber;

#region X Reset counters
		for (int i=0; i<=15; ++i)
		{
			numWordsOfLength[i]				= 0;
			numWordsOfLengthNotBanned[i]	= 0;
		}
		totalPointsValue					= 0;
		totalPointsNotBanned				= 0;
		#endregion
#region X Open file stuff
		try
		{
			// read in the header and get the number of words and littersets
			using (FileStream fs = new FileStream(Pathing.levelDataFile, FileMode.Open, System.IO.FileAccess.Read))
			{
			   	BinaryReader br = new BinaryReader(fs);
				br.BaseStream.Seek(0, SeekOrigin.Begin);			
				byte[] data = br.ReadBytes(FILE_HEADER_BYTES);

				// get a structure to look up the index and size of the data area
				uint posInDataFile = (uint)((levelNumber-1) << 2);
				br.BaseStream.Seek(posInDataFile, SeekOrigin.Current);

				// read in the index of the start of this level's data
				data = br.ReadBytes(4);
				uint levelDataIndexStart = (((uint)data[0]) << 24) | (((uint)data[1]) << 16) | (((uint)data[2]) << 8) | ((uint)data[3]);

				// read in the index of the start of the next level's data
				data = br.ReadBytes(4);
				// This level's block ends where the next level's starts, so the table needs one
				// more entry than the last level.
				uint levelDataIndexEnd = (((uint)data[0]) << 24) | (((uint)data[1]) << 16) | (((uint)data[2]) << 8) | ((uint)data[3]);

				// work out the size of the data block for this level
				uint levelDataSize = levelDataIndexEnd - levelDataIndexStart;

				// seek to the start of the data block for this level
				br.BaseStream.Seek((int)levelDataIndexStart, SeekOrigin.Begin);

				// read in the data block for this level
				data = br.ReadBytes((int)levelDataSize);
				uint nextDataIndex = 0;
				#endregion

#region X Get num words
				// read the number of words from the packed byte array
				numWordsInLevel = UnpackByte(data, 0, 8) << 4;
				numWordsInLevel |= UnpackByte(data, 8, 4);
				nextDataIndex += BITS_NUM_WORDS;
				numNonBannedWordsInALevel = 0;
#endregion

#region X size hashtable approrpiatley and setup the board
				// pre allocate for speed of hashing
				levelWordData = new Dictionary<string, WordData>(numWordsInLevel, StringComparer.Ordinal);
				levelWordDataIndexed = new WordData[numWordsInLevel];

				byte[] levelLetters = new byte[NUM_SEGMENTS];

				// create array to contain the letter codes of each segment on the board, for every wheel position
				byte[][][] boardData = new byte[NUM_WHEELS][][];

				// get letters from level file
				#region Get letters from level file
				// for each wheel: read in the 6 letters
				for (int w=0; w<NUM_WHEELS; ++w)
				{
					// store segment letters so they can be read consistantly reguardless of wheel layout
					boardData[w] = new byte[NUM_SEGMENTS][];
					for (int s=0; s<NUM_SEGMENTS; ++s)
					{
						levelLetters[s] = UnpackByte(data, nextDataIndex, BITS_BOARD_LETTER);
						nextDataIndex += BITS_BOARD_LETTER;
					}

					// tell the appropriate wheel what it's pieces are					
					boardRef.wheelScripts[w].SetupWheelLetters(levelLetters, true);

					// now store the letters so they can be accessed consistantly
					int bufferPos = 0;
					// Row segPos is the six letters rotated right by segPos, so
					// boardData[w][pos][s] is the letter on segment s when the wheel sits at
					// position pos; for pos 1, segment 1 holds letter 0.
					for (int segPos = 0; segPos < NUM_SEGMENTS; ++segPos)
					{
						boardData[w][segPos] = new byte[NUM_SEGMENTS];
						int linkagePos = bufferPos;
						for (int letterIndex=0; letterIndex<NUM_SEGMENTS; ++letterIndex)
						{
							boardData[w][segPos][linkagePos++] = levelLetters[letterIndex];
							if (linkagePos >= NUM_SEGMENTS)
								linkagePos = 0;
						}
						bufferPos++;
					}
				}
				#endregion




#endregion

#region X Setup arrays
				// optimisation - reuse a buffer to store word letters and path
				byte[] wheelsPath			= new byte[MAX_NUM_JUMPS];
				byte[] jumpDirs				= new byte[MAX_NUM_JUMPS];
				
				// optimisation - reuse buffer to store word letters, but this time in char form ready to convert directly to string
				char[] wordBuffer			= new char[16];
				#endregion
#region X For each word in the file
				// for each word in the file
				for (uint i=0; i<numWordsInLevel; ++i)
				{
					// optimisation. Use a buffer to store wheel letter colours of word
					byte[] wheelColourBuffer	= new byte[NUM_WHEELS];
					byte jumpIndex;


#region X Reset colour & set visited flag
					// Only the first NUM_WHEELS entries are reset; MAX_NUM_JUMPS equals
					// NUM_WHEELS, so this clears the whole path buffer, and 255 marks an unused
					// jump.
					for (int j=0; j<NUM_WHEELS; ++j)
					{
						wheelsPath[j]	= 255;		// indicator that this wheel is not in path
						wheelColourBuffer[j] = 0;
					}
					#endregion
#region X Process data block to store in level entry
					WordData entry = new WordData();
					#region Get Entry data
					// extract the length of this word from the level data
					byte wordLen = UnpackByte(data, nextDataIndex, BITS_WORD_LENGTH);
					nextDataIndex += BITS_WORD_LENGTH;
					entry.suggestible = UnpackByte(data, nextDataIndex, BITS_SUGGESTABLE) == 1;
					nextDataIndex += BITS_SUGGESTABLE;
					entry.banned = UnpackByte(data, nextDataIndex, BITS_BANNED) == 1;
					nextDataIndex += BITS_BANNED;

					// extract starting linkage
					byte linkageNumStart = UnpackByte(data, nextDataIndex, BITS_START_SEG);
					nextDataIndex += BITS_START_SEG;
					// Marks the starting wheel as used; this flag later decides how many wheel
					// positions are read.
					wheelColourBuffer[(linkageNumStart / NUM_SEGMENTS)] = 1;

					byte dirStart = UnpackByte(data, nextDataIndex, BITS_START_DIR);
					nextDataIndex += BITS_START_DIR;
					byte numberOfJumps = UnpackByte(data, nextDataIndex, BITS_NUM_JUMPS);
					nextDataIndex += BITS_NUM_JUMPS;

					byte[] lettersPathOrig = new byte[wordLen];
					byte[] wheelsPathOrig = new byte[wordLen];
					byte[] wheelPositions = new byte[NUM_WHEELS];

					// extract the jumps
					byte jumpPos;
					for (byte jumpCount=0; jumpCount<numberOfJumps; ++jumpCount)
					{
						jumpPos = UnpackByte(data, nextDataIndex, BITS_JUMP);
						nextDataIndex += BITS_JUMP;
						wheelsPath[jumpCount] = jumpPos;			// store in temp var so can be used to generate path to place letters in
						wheelColourBuffer[wheelsPath[jumpCount]] = 1;
						jumpDirs[jumpCount] = UnpackByte(data, nextDataIndex, BITS_JUMP_DIR);
						nextDataIndex += BITS_JUMP_DIR;
					}

					int startWheel = linkageNumStart / NUM_SEGMENTS;
					int startSeg = linkageNumStart - (startWheel * NUM_SEGMENTS);

					int seg;
					int wheel;

					seg = startSeg;
					wheel = startWheel;
					jumpIndex = 0;
					int direction = dirStart;
					int nextJumpPos = 255;

					// nextJumpPos is the segment on the current wheel that links to the next wheel
					// in the path; 255 means no further jump.
					if (wheelsPath[0] != 255)
						nextJumpPos = jumpDestSegsLUT[wheel][wheelsPath[0]];

					// Walks the word one letter at a time: a letter on the link segment jumps to
					// the linked segment of the next wheel and takes that jump's direction,
					// otherwise it steps one segment around the current wheel.
					for (int nextPos=0; nextPos<wordLen; ++nextPos)
					{
						wheelsPathOrig[nextPos] = (byte)wheel;
						lettersPathOrig[nextPos] = (byte)seg;

						if (seg == nextJumpPos)
						{
							direction = jumpDirs[jumpIndex];
							seg = jumpDestSegsLUT[wheelsPath[jumpIndex]][wheel];
							wheel = wheelsPath[jumpIndex];
							jumpIndex++;
							if (jumpIndex < MAX_NUM_JUMPS && wheelsPath[jumpIndex] != 255)
								nextJumpPos = jumpDestSegsLUT[wheel][wheelsPath[jumpIndex]];
							else
								nextJumpPos = 255;
						}
						else
						{
							
							if (direction == DIRECTION_CLOCKWISE)
							{
								// Segment indices wrap within 0..5 in both directions.
								if (++seg >= NUM_SEGMENTS)
									seg -= NUM_SEGMENTS;
							}
							else
							{
								if (--seg < 0)
									seg += NUM_SEGMENTS;
							}
						}
					}

					byte wheelsUsedCount = 0;
					for (int k=0; k<NUM_WHEELS; ++k)		// find my length
					{
						if (wheelColourBuffer[k] == 1)
							wheelsUsedCount++;
					}
					int buffPos = 0;
					// One 3-bit wheel position is stored per used wheel, in ascending wheel order,
					// so the used flags must be complete before this loop runs.
					for (int k=0; k<wheelsUsedCount; ++k)	// find n colours
					{
						while (wheelColourBuffer[buffPos] == 0)
						{
							buffPos++;
						}
						wheelPositions[buffPos] = UnpackByte(data, nextDataIndex, BITS_WHEEL);
						nextDataIndex += BITS_WHEEL;
						buffPos++;
					}

					entry.segIDS = lettersPathOrig;
					entry.wheelIDS = wheelsPathOrig;
					entry.wheelPositions = wheelPositions;

					// build the word letters from the path
					for (int cp=0; cp<wordLen; ++cp)
					{
						int wheelID = wheelsPathOrig[cp];
						// Letters are taken at the wheel position the word was recorded with, not
						// the wheel's current rotation.
						int letterCode = boardData[wheelID][wheelPositions[wheelID]][lettersPathOrig[cp]];
						wordBuffer[cp] = (char)(letterCode+'A');
						entry.points += letterPoints[letterCode];
					}
					// In these two modes a word scores one point per letter instead of the letter
					// point sum.
					if (gameMode == BaseGameModeController.GameMode.WordFinder || gameMode == BaseGameModeController.GameMode.FollowMyLead)
						entry.points = wordLen;

					totalPointsValue += entry.points;

					// store the data for this word in the hashtable
					entry.wordLen = wordLen;
					entry.listIndex = (int)i;
					entry.wheelsUsed = wheelColourBuffer;
					String wordStr = new string(wordBuffer, 0, wordLen);
					entry.word = wordStr;


					// record num words of each length, for diagnostic info only
					numWordsOfLength[wordLen]++;
					
					// record num words and points without banned (for full level measurements and the like)
					if (!entry.banned)
					{
						totalPointsNotBanned += entry.points;
						numNonBannedWordsInALevel++;
						numWordsOfLengthNotBanned[wordLen]++;
					}
					
					// store in levelWordData AND levelWordDataIndexed - we need the efficiency of the hash while checking words but sometimes we need easy access to word data via an index
					levelWordData.Add(wordStr, entry);
					levelWordDataIndexed[i] = entry;
					#endregion
					#endregion
				}
				#endregion
			}
		}
		catch (Exception)
		{
			// Any read or parse failure, including a short or out-of-range block, is reported as
			// one fatal data error.
			Globals.FatalError("Data error");
			return false;
		}

#region X Final stuff
		SetupPlayerDataForThisLevel(playersGame);
		GenerateQuickAccessSuggestibleLists();

		return true;
		#endregion
	}




	// ***********************************************************
	// add existing resume words to resume game
	private void SetupPlayerDataForThisLevel (PlayersGame playersGame)
	{
		playersGame.levelRef = this;
		playersGame.wordsFoundRefs = new WordData[numWordsInLevel];
		playersGame.wordsSuggestedRefs = new WordData[numWordsInLevel];

		// For game type 3 the stored resume indexes are replayed against levelWordDataIndexed, so
		// they depend on the file's word order.
		if (playersGame.gameType == SaveGame.USER_WANTS_RESUME_LEVEL)
		{
			// stuff them in again - needed to know which words were added as suggestions.  AddWordAsSuggested should do both things - resetting the index.. but the resume indexes stay the same
			int len = playersGame.resumeWordsSuggestedIndexes.Length;
			for (int i = 0; i < len; ++i)
			{
				playersGame.AddWordAsSuggested(levelWordDataIndexed[playersGame.resumeWordsSuggestedIndexes[i]], true);
			}

			// stuff them in again - needed to know which words were guessed
			len = playersGame.resumeWordsFoundIndexes.Length;
			for (int i = 0; i < len; ++i)
			{
				playersGame.AddWordResume(levelWordDataIndexed[playersGame.resumeWordsFoundIndexes[i]]);
			}
		}
	}


	// ***********************************************************
	// check if this is a valid word on this level
	public WordData CheckWord (String wordToCheck, ref int result)
	{
		#region X Lookup a word within and return info about it (result)
		// see if the entered word is in the level
		WordData checkedWord;
		// Banned words report not found, so they never score; already submitted takes precedence
		// over banned.
		if (levelWordData.TryGetValue(wordToCheck, out checkedWord))
		{
			if (checkedWord.submitted)
				result = SUBMIT_STATE_WORD_ALREADY_SUBMITTED;
			else if (checkedWord.banned)
				result = SUBMIT_STATE_WORD_NOT_FOUND;
			else
				result = SUBMIT_STATE_WORD_SUBMITTED;
		}
		else
		{
			result = SUBMIT_STATE_WORD_NOT_FOUND;
		}
		#endregion

		// Non-null for a banned or already-submitted word as well; callers must use result, not
		// only null, to decide.
		return checkedWord;
	}



	// ***********************************************************
	// get access to current word data by index
	public WordData GetWordDataByIndex (int index)
	{
		return levelWordDataIndexed[index];
	}




	// ***********************************************************
	// get a hint word
	public WordData GetHintWord (int wordLengthType)
	{
		// Each case tries suggestible lists first, nearest length class first, then the
		// non-suggestible lists in the same order; null only when every list is empty.
		WordData theWord = null;
			switch (wordLengthType)
			{
				case SHORT_WORD:
				{
					#region get a SHORT hint word
					if ((theWord = GetRandomWordEntryFromList(suggestibleShortWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(suggestibleMediumWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(suggestibleLongWords)) != null)
						break;

					if ((theWord = GetRandomWordEntryFromList(notSuggestibleShortWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(notSuggestibleMediumWords)) != null)
						break;
					theWord = GetRandomWordEntryFromList(notSuggestibleLongWords);
					#endregion
				}
				break;
					
				case MEDIUM_WORD:
				{
					#region get a MEDIUM hint word
					if ((theWord = GetRandomWordEntryFromList(suggestibleMediumWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(suggestibleLongWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(suggestibleShortWords))  != null)
						break;

					if ((theWord = GetRandomWordEntryFromList(notSuggestibleMediumWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(notSuggestibleLongWords))  != null)
						break;
					theWord = GetRandomWordEntryFromList(notSuggestibleShortWords);
					#endregion
				}
				break;
					
				case LONG_WORD:
				{
					#region get a LONG hint word
					if ((theWord = GetRandomWordEntryFromList(suggestibleLongWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(suggestibleMediumWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(suggestibleShortWords))  != null)
						break;

					if ((theWord = GetRandomWordEntryFromList(notSuggestibleLongWords)) != null)
						break;
					if ((theWord = GetRandomWordEntryFromList(notSuggestibleMediumWords))  != null)
						break;
					theWord = GetRandomWordEntryFromList(notSuggestibleShortWords);
					#endregion
				}
				break;
			}

		return theWord;
    } // end GetHintWord()

   
    
	void GenerateQuickAccessSuggestibleLists()
	{
		// create the lists
		suggestibleLongWords = new List<WordData>();
		suggestibleMediumWords = new List<WordData>();
		suggestibleShortWords = new List<WordData>();
		notSuggestibleLongWords = new List<WordData>();
		notSuggestibleMediumWords = new List<WordData>();
		notSuggestibleShortWords = new List<WordData>();

		foreach (var wordData in levelWordData.Values)
		{
			// disregard banned or submitted words
			if (wordData.banned || wordData.submitted)
				continue;

			if (wordData.suggestible)
			{
				// Short is length 1..5, medium 6..9, long 10 and above.
				if (wordData.wordLen <= SMALL_WORD_LENGTH_INCLUSIVE)
				{
					suggestibleShortWords.Add(wordData);
					continue;
				}
				if (wordData.wordLen <= MEDIUM_WORD_LENGTH_INCLUSIVE)
				{
					suggestibleMediumWords.Add(wordData);
					continue;
				}
				suggestibleLongWords.Add(wordData);
				continue;
			}

			// else not suggestible
			if (wordData.wordLen <= SMALL_WORD_LENGTH_INCLUSIVE)
			{
				notSuggestibleShortWords.Add(wordData);
				continue;
			}
			if (wordData.wordLen <= MEDIUM_WORD_LENGTH_INCLUSIVE)
			{
				notSuggestibleMediumWords.Add(wordData);
				continue;
			}
			notSuggestibleLongWords.Add(wordData);
		}
	}


	// ***********************************************************
	// get a random word from a list, removing submitted words found along the way
	WordData GetRandomWordEntryFromList (List<WordData> wordList)
	{
		while (wordList.Count > 0)
		{
			// The upper bound is passed as Count-1, treating it as inclusive.
			int randomListIndex = OIUtils.GetRandomNumber(0, wordList.Count-1);
			if (wordList[randomListIndex].submitted == true)
			{
				// Submitted entries are dropped from the list for good, so each call can shrink
				// it.
				wordList.RemoveAt(randomListIndex);
				continue;
			}

			// return the list item
			return wordList[randomListIndex];
		}

		// didnt find one! return empty handed
		return null;
	}


	// ***********************************************************
	// unpack a byte
	private byte UnpackByte (byte[] data, uint bitIndex, uint bitLength)
	{
		// Reads bitLength bits, most significant first, from bitIndex; a field may span at most
		// two bytes, so bitLength must be 8 or less.
		uint nextBitIndex			= bitIndex + bitLength;
		byte offInBit = (byte)(bitIndex % 8);
		byte offInNextBit = (byte)(nextBitIndex % 8);
		uint i = bitIndex / 8;
		uint j = (nextBitIndex-1) / 8;
		if (i != j)
		{
			// Example: bitIndex 6, length 4 takes the low 2 bits of byte 0 and the top 2 bits of
			// byte 1.
			return (byte)((((byte) (data[i] << (offInBit))) >> ((byte) (8-bitLength))) | (data[i+1] >> (8-offInNextBit)));
		}
		return (byte)(((byte) (data[i] << (offInBit))) >> ((byte) (8-bitLength)));
	}
}
