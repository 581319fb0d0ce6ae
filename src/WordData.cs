/*
 * Holds one dictionary word with its per-letter wheel and segment ids, per-wheel positions and
 * usage flags.
 */
using UnityEngine;

public class WordData
{
	public bool submitted, suggested, suggestible, banned, passed;
	public byte wordLen;
	public int listIndex;
	public int points;
	public string word;
	public byte[] wheelIDS;
	public byte[] segIDS;
	public byte[] wheelPositions;
	public byte[] wheelsUsed;

	public WordData ()
	{
	}
}
