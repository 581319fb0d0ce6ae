using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Writes data.pak, the level file that Level.LoadLevelFromFile reads: a 7-byte header (byte 0 the
/// data version), 1001 big-endian offsets (entry n-1 starts level n, entry n ends it), then one
/// bit-packed block per level. Each block holds the board letters and every word from the word
/// list that a player can spell on that board and that Level's path walk can record.
/// Usage: Generator WORD_LIST OUTPUT_FILE
/// </summary>
public static class Program
{
	// ***********************************************************
	// file and board constants, as in Globals.cs, Level.cs and Board.cs
	private const int DATA_VERSION			= 1;
	private const int FILE_HEADER_BYTES		= 7;
	private const int NUM_BOARDS			= 1000;
	private const int NUM_WHEELS			= 7;
	private const int NUM_SEGMENTS			= 6;
	private const int MIN_WORD_LEN			= 3;
	private const int MAX_WORD_LEN			= 15;
	private const int MAX_NUM_JUMPS			= 7;
	private const int MAX_NUM_WORDS			= 4095;		// 12-bit word count

	private const int DIRECTION_ANTICLOCKWISE	= 0;
	private const int DIRECTION_CLOCKWISE		= 1;

	private const ulong RANDOM_SEED			= 20240601;

	/// <summary>
	/// Copy of Level.jumpDestSegsLUT: [fromWheel][toWheel] is the segment on fromWheel that links
	/// to toWheel, or -1. It matches the forward links made in Board.SetUpWheelsSegmentLinks.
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
	/// Rough English letter frequencies (per 1000), A to Z, used to pick board letters.
	/// </summary>
	private static int[] letterWeights = new int[] {
											82,15,28,43,127,22,20,61,70,2,8,40,24,
											67,75,19,1,60,63,91,28,10,24,2,20,1
										};

	// [wheel][segment]: the wheel that segment's forward link reaches, or -1
	private static int[][] forwardWheel;

	// the word list as a trie: node*26+letter gives the child node, 0 meaning none
	private static int[] trieChildren;
	private static string[] trieWords;
	private static int trieNodeCount;

	private static ulong randomState = RANDOM_SEED;


	// ***********************************************************
	public static int Main (string[] args)
	{
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: Generator WORD_LIST OUTPUT_FILE");
			return 1;
		}

		SetupForwardWheels();
		int numWords = LoadWordList(args[0]);
		Console.WriteLine("words in list: " + numWords);

		// make every board first, so the boards depend only on the seed
		byte[][][] boards = new byte[NUM_BOARDS][][];
		for (int level=0; level<NUM_BOARDS; ++level)
		{
			boards[level] = MakeBoard();
		}

		// find and pack each level's words
		byte[][] blocks = new byte[NUM_BOARDS][];
		int[] wordCounts = new int[NUM_BOARDS];
		Parallel.For(0, NUM_BOARDS, level =>
		{
			List<FoundWord> words = FindWords(boards[level]);
			if (words.Count > MAX_NUM_WORDS)
				throw new Exception("level " + (level+1) + " has too many words: " + words.Count);
			wordCounts[level] = words.Count;
			blocks[level] = PackLevel(boards[level], words);
		});

		// header, offset table, then the level blocks
		using (FileStream fs = new FileStream(args[1], FileMode.Create, FileAccess.Write))
		{
			BinaryWriter bw = new BinaryWriter(fs);
			byte[] header = new byte[FILE_HEADER_BYTES];
			header[0] = DATA_VERSION;
			bw.Write(header);

			uint offset = (uint)(FILE_HEADER_BYTES + (NUM_BOARDS+1) * 4);
			for (int level=0; level<=NUM_BOARDS; ++level)
			{
				bw.Write((byte)(offset >> 24));
				bw.Write((byte)(offset >> 16));
				bw.Write((byte)(offset >> 8));
				bw.Write((byte)offset);
				if (level < NUM_BOARDS)
					offset += (uint)blocks[level].Length;
			}
			for (int level=0; level<NUM_BOARDS; ++level)
			{
				bw.Write(blocks[level]);
			}
			bw.Flush();
		}

		int min = int.MaxValue, max = 0;
		long total = 0;
		foreach (int count in wordCounts)
		{
			min = Math.Min(min, count);
			max = Math.Max(max, count);
			total += count;
		}
		Console.WriteLine("levels: " + NUM_BOARDS + "  words per level min/avg/max: " + min + "/" + (total / (double)NUM_BOARDS).ToString("0.0") + "/" + max);
		Console.WriteLine("wrote " + args[1] + " (" + new FileInfo(args[1]).Length + " bytes)");
		return 0;
	}


	// ***********************************************************
	private static void SetupForwardWheels ()
	{
		forwardWheel = new int[NUM_WHEELS][];
		for (int w=0; w<NUM_WHEELS; ++w)
		{
			forwardWheel[w] = new int[] {-1,-1,-1,-1,-1,-1};
			for (int w2=0; w2<NUM_WHEELS; ++w2)
			{
				if (jumpDestSegsLUT[w][w2] != -1)
					forwardWheel[w][jumpDestSegsLUT[w][w2]] = w2;
			}
		}
	}


	// ***********************************************************
	// read the all-lowercase a-z entries of 3 to 15 letters into the trie, uppercased
	private static int LoadWordList (string path)
	{
		trieChildren = new int[26 * 1024];
		trieWords = new string[1024];
		trieNodeCount = 1;
		int numWords = 0;

		foreach (string line in File.ReadLines(path))
		{
			if (line.Length < MIN_WORD_LEN || line.Length > MAX_WORD_LEN)
				continue;
			bool plain = true;
			foreach (char c in line)
			{
				if (c < 'a' || c > 'z')
				{
					plain = false;
					break;
				}
			}
			if (!plain)
				continue;

			int node = 0;
			foreach (char c in line)
			{
				int child = trieChildren[node*26 + (c-'a')];
				if (child == 0)
				{
					child = trieNodeCount++;
					if (trieNodeCount > trieWords.Length)
					{
						Array.Resize(ref trieWords, trieWords.Length * 2);
						Array.Resize(ref trieChildren, trieWords.Length * 26);
					}
					trieChildren[node*26 + (c-'a')] = child;
				}
				node = child;
			}
			if (trieWords[node] == null)
			{
				trieWords[node] = line.ToUpperInvariant();
				numWords++;
			}
		}
		return numWords;
	}


	// ***********************************************************
	// small fixed generator (64-bit LCG) so the output does not depend on the runtime's Random
	private static int NextRandom (int range)
	{
		randomState = randomState * 6364136223846793005UL + 1442695040888963407UL;
		return (int)((randomState >> 33) % (ulong)range);
	}

	// 7 wheels of 6 letter codes (0 = 'A'), each letter picked by English frequency
	private static byte[][] MakeBoard ()
	{
		int totalWeight = 0;
		foreach (int weight in letterWeights)
			totalWeight += weight;

		byte[][] board = new byte[NUM_WHEELS][];
		for (int w=0; w<NUM_WHEELS; ++w)
		{
			board[w] = new byte[NUM_SEGMENTS];
			for (int s=0; s<NUM_SEGMENTS; ++s)
			{
				int pick = NextRandom(totalWeight);
				int letter = 0;
				while (pick >= letterWeights[letter])
				{
					pick -= letterWeights[letter];
					letter++;
				}
				board[w][s] = (byte)letter;
			}
		}
		return board;
	}


	// ***********************************************************
	/// <summary>
	/// One word as Level reads it back: start segment (wheel*6+segment) and direction, the jumps
	/// (wheel and direction on arrival) and the wheel position of every wheel used.
	/// </summary>
	private class FoundWord
	{
		public string word;
		public int startSeg;
		public int startDir;
		public int numJumps;
		public int[] jumpWheels = new int[MAX_NUM_JUMPS];
		public int[] jumpDirs = new int[MAX_NUM_JUMPS];
		public int[] wheelPositions = new int[NUM_WHEELS];		// -1 for a wheel not used
	}

	/// <summary>
	/// Depth-first search of the board, following Board's links (cw, ccw, forward; no segment
	/// twice) and Level's walk: each visit to a wheel steps one way round it, and a jump leaves
	/// from the segment that links to the next wheel. A wheel's position is fixed when the path
	/// first reaches it, so letter s of a wheel at position p is board[w][(s-p) mod 6].
	/// </summary>
	private class Solver
	{
		public byte[][] board;
		public Dictionary<int, FoundWord> found = new Dictionary<int, FoundWord>();

		private ulong visited;
		private int startSeg;
		private int[] wheelPos = new int[NUM_WHEELS];
		private int[] visitDir = new int[MAX_NUM_JUMPS+1];		// -1 until the path steps round that wheel
		private int[] jumpWheels = new int[MAX_NUM_JUMPS];

		public void Solve ()
		{
			for (int w=0; w<NUM_WHEELS; ++w)
				wheelPos[w] = -1;

			for (int w=0; w<NUM_WHEELS; ++w)
			{
				for (int s=0; s<NUM_SEGMENTS; ++s)
				{
					for (int pos=0; pos<NUM_SEGMENTS; ++pos)
					{
						int child = trieChildren[LetterAt(w, s, pos)];
						if (child == 0)
							continue;
						wheelPos[w] = pos;
						startSeg = w*NUM_SEGMENTS + s;
						visited = 1UL << startSeg;
						visitDir[0] = -1;
						Extend(1, w, s, 0, child);
						wheelPos[w] = -1;
					}
				}
			}
		}

		private int LetterAt (int w, int s, int pos)
		{
			return board[w][(s - pos + NUM_SEGMENTS) % NUM_SEGMENTS];
		}

		// the path so far has len letters, ending on segment s of wheel w after numJumps jumps
		private void Extend (int len, int w, int s, int numJumps, int node)
		{
			if (len >= MIN_WORD_LEN && trieWords[node] != null && !found.ContainsKey(node))
				Record(node, numJumps);
			if (len == MAX_WORD_LEN)
				return;

			// step round the same wheel, in this visit's direction once it has one
			for (int dir=DIRECTION_ANTICLOCKWISE; dir<=DIRECTION_CLOCKWISE; ++dir)
			{
				int oldDir = visitDir[numJumps];
				if (oldDir != -1 && oldDir != dir)
					continue;
				int s2 = (dir == DIRECTION_CLOCKWISE) ? (s+1) % NUM_SEGMENTS : (s+NUM_SEGMENTS-1) % NUM_SEGMENTS;
				int bit = w*NUM_SEGMENTS + s2;
				if ((visited & (1UL << bit)) != 0)
					continue;
				int child = trieChildren[node*26 + LetterAt(w, s2, wheelPos[w])];
				if (child == 0)
					continue;
				visitDir[numJumps] = dir;
				visited |= 1UL << bit;
				Extend(len+1, w, s2, numJumps, child);
				visited &= ~(1UL << bit);
				visitDir[numJumps] = oldDir;
			}

			// jump along the forward link, if this segment has one
			int w2 = forwardWheel[w][s];
			if (w2 == -1 || numJumps == MAX_NUM_JUMPS)
				return;
			int seg2 = jumpDestSegsLUT[w2][w];
			int bit2 = w2*NUM_SEGMENTS + seg2;
			if ((visited & (1UL << bit2)) != 0)
				return;

			jumpWheels[numJumps] = w2;
			visitDir[numJumps+1] = -1;
			visited |= 1UL << bit2;
			if (wheelPos[w2] != -1)
			{
				int child = trieChildren[node*26 + LetterAt(w2, seg2, wheelPos[w2])];
				if (child != 0)
					Extend(len+1, w2, seg2, numJumps+1, child);
			}
			else
			{
				for (int pos=0; pos<NUM_SEGMENTS; ++pos)
				{
					int child = trieChildren[node*26 + LetterAt(w2, seg2, pos)];
					if (child == 0)
						continue;
					wheelPos[w2] = pos;
					Extend(len+1, w2, seg2, numJumps+1, child);
				}
				wheelPos[w2] = -1;
			}
			visited &= ~(1UL << bit2);
		}

		private void Record (int node, int numJumps)
		{
			FoundWord fw = new FoundWord();
			fw.word = trieWords[node];
			fw.startSeg = startSeg;
			// a visit that never stepped round its wheel may store either direction
			fw.startDir = Math.Max(visitDir[0], DIRECTION_ANTICLOCKWISE);
			fw.numJumps = numJumps;
			for (int j=0; j<numJumps; ++j)
			{
				fw.jumpWheels[j] = jumpWheels[j];
				fw.jumpDirs[j] = Math.Max(visitDir[j+1], DIRECTION_ANTICLOCKWISE);
			}
			for (int w=0; w<NUM_WHEELS; ++w)
				fw.wheelPositions[w] = wheelPos[w];
			found.Add(node, fw);
		}
	}

	private static List<FoundWord> FindWords (byte[][] board)
	{
		Solver solver = new Solver();
		solver.board = board;
		solver.Solve();
		List<FoundWord> words = new List<FoundWord>(solver.found.Values);
		words.Sort((a, b) => string.CompareOrdinal(a.word, b.word));
		return words;
	}


	// ***********************************************************
	// bit packing, most significant bit first, the inverse of Level.UnpackByte
	private class BitWriter
	{
		public List<byte> bytes = new List<byte>();
		private int bitCount;

		public void Write (int value, int numBits)
		{
			if (value < 0 || value >= (1 << numBits))
				throw new Exception("value " + value + " does not fit in " + numBits + " bits");
			for (int b=numBits-1; b>=0; --b)
			{
				if ((bitCount & 7) == 0)
					bytes.Add(0);
				if (((value >> b) & 1) != 0)
					bytes[bytes.Count-1] |= (byte)(0x80 >> (bitCount & 7));
				bitCount++;
			}
		}
	}

	// one level's block, in the order Level.LoadLevelFromFile reads it
	private static byte[] PackLevel (byte[][] board, List<FoundWord> words)
	{
		BitWriter bits = new BitWriter();
		bits.Write(words.Count, 12);
		for (int w=0; w<NUM_WHEELS; ++w)
		{
			for (int s=0; s<NUM_SEGMENTS; ++s)
				bits.Write(board[w][s], 5);
		}

		foreach (FoundWord fw in words)
		{
			bits.Write(fw.word.Length, 4);
			bits.Write(1, 1);		// suggestible
			bits.Write(0, 1);		// banned
			bits.Write(fw.startSeg, 6);
			bits.Write(fw.startDir, 1);
			bits.Write(fw.numJumps, 3);
			for (int j=0; j<fw.numJumps; ++j)
			{
				bits.Write(fw.jumpWheels[j], 3);
				bits.Write(fw.jumpDirs[j], 1);
			}
			// one position per wheel used, in ascending wheel order
			for (int w=0; w<NUM_WHEELS; ++w)
			{
				if (fw.wheelPositions[w] != -1)
					bits.Write(fw.wheelPositions[w], 3);
			}
		}
		return bits.bytes.ToArray();
	}
}
