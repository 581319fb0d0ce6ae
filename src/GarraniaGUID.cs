/*
 * Builds an identifier string from a random number, the current UTC time and the player's name and
 * level, all joined by underscores. One static StringBuilder is cleared and refilled on each call,
 * and the method returns the string made from it.
 */
using System;
using System.Text;

public class GarraniaGUID
{
	private static StringBuilder strB;

	private static string delim;

	static GarraniaGUID()
	{
		GarraniaGUID.delim = "_";
		GarraniaGUID.strB = new StringBuilder(50);
	}

	public static string GetGUID(string playerName, int playerLevel)
	{
		DateTime utcNow = DateTime.UtcNow;
		// Clearing the shared builder drops the previous ID's text. Time parts are appended
		// unpadded from millisecond up to year, so millisecond 7 appears as "7".
		GarraniaGUID.strB.Length = 0;
		GarraniaGUID.strB.Append(OIUtils.GetRandomNumber(0, 2147483646));
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(utcNow.Millisecond);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(utcNow.Second);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(utcNow.Minute);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(utcNow.Hour);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(utcNow.Day);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(utcNow.Month);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(utcNow.Year);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(playerName);
		GarraniaGUID.strB.Append(GarraniaGUID.delim);
		GarraniaGUID.strB.Append(playerLevel);
		return GarraniaGUID.strB.ToString();
	}
}
