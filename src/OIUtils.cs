/*
 * Static helpers for float comparison, wrapping angles to 0–360 degrees, inclusive random numbers
 * and array shuffling, digit counting, percentages, formatting durations, deleting the files in a
 * folder and checking whether the graphics device name begins with "Direct". The methods are
 * independent apart from ClampRotation feeding GetAngleClockwiseToTarget and GetRandomNumber
 * feeding RandomiseArray.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
public class OIUtils
{
	/// <summary>
	/// At 1E-36 this tolerance makes Approximately nearly an exact equality test.
	/// </summary>
	public static float epsilon = 1E-36f;

	public static bool Approximately (float a, float b)
	{
		return Mathf.Abs (a - b) < OIUtils.epsilon;
	}

	/// <summary>
	/// Wraps into [0, 360) by whole turns, e.g. -30 becomes 330 and 725 becomes 5.
	/// </summary>
	public static void ClampRotation (ref float rotation)
	{
		while (rotation >= 360f) {
			rotation -= 360f;
		}
		while (rotation < 0f) {
			rotation += 360f;
		}
	}

	public static float ClampRotation (float rotation)
	{
		while (rotation >= 360f) {
			rotation -= 360f;
		}
		while (rotation < 0f) {
			rotation += 360f;
		}
		return rotation;
	}

	/// <summary>
	/// After wrapping both angles, a source of 350 and dest of 10 gives 360 - 340 = 20.
	/// </summary>
	public static float GetAngleClockwiseToTarget (float source, float dest)
	{
		source = OIUtils.ClampRotation (source);
		dest = OIUtils.ClampRotation (dest);
		if (dest >= source) {
			return dest - source;
		}
		return 360f - (source - dest);
	}

	public static int GetRandomNumber (int lowerInclusive, int upperInclusive)
	{
		// Unity's integer Random.Range excludes its upper bound, so adding one makes it inclusive.
		return UnityEngine.Random.Range (lowerInclusive, upperInclusive + 1);
	}

	public static void DeleteAllFilesInDirectory (string folderPath)
	{
		string[] files = Directory.GetFiles (folderPath);
		for (int i = 0; i < files.Length; i++) {
			string path = files [i];
			File.Delete (path);
		}
	}

	public static int GetIntDigitCount (int valueInt)
	{
		// Working in double lets int.MinValue be negated without overflow; the minus sign counts
		// as a digit, so -123 gives 4.
		double magnitude = valueInt;
		int signDigits = 0;
		if (magnitude < 0.0) {
			magnitude = -magnitude;
			signDigits = 1;
		}
		if (magnitude <= 9.0) {
			return signDigits + 1;
		}
		if (magnitude <= 99.0) {
			return signDigits + 2;
		}
		if (magnitude <= 999.0) {
			return signDigits + 3;
		}
		if (magnitude <= 9999.0) {
			return signDigits + 4;
		}
		if (magnitude <= 99999.0) {
			return signDigits + 5;
		}
		if (magnitude <= 999999.0) {
			return signDigits + 6;
		}
		if (magnitude <= 9999999.0) {
			return signDigits + 7;
		}
		if (magnitude <= 99999999.0) {
			return signDigits + 8;
		}
		if (magnitude <= 999999999.0) {
			return signDigits + 9;
		}
		return signDigits + 10;
	}

	public static int GetDisplayPercentage (int total, int amount)
	{
		// The result is truncated toward zero, so 1 of 3 gives 33.
		return (int)((double)(amount * 100) / total);
	}

	public static string ConvertSecondsToStringTime (uint secs)
	{
		StringBuilder stringBuilder = new StringBuilder (20);
		uint remaining = secs;
		uint days = remaining / 86400u;
		remaining -= days * 86400u;
		uint hours = remaining / 3600u;
		remaining -= hours * 3600u;
		uint minutes = remaining / 60u;
		remaining -= minutes * 60u;
		string secondsText = remaining.ToString ("D2");
		string minutesText = minutes.ToString ("D2");
		string hoursText = hours.ToString ("D2");
		// 90061 seconds gives "1 day, 01:01:01", 3725 gives "01:02:05" and 65 gives "01:05"; hours
		// appear only when nonzero or when there are days.
		if (days > 0u) {
			if (days > 1u) {
				stringBuilder.AppendFormat ("{0} days, {1}:{2}:{3}", days, hoursText, minutesText, secondsText);
			} else {
				stringBuilder.AppendFormat ("{0} day, {1}:{2}:{3}", days, hoursText, minutesText, secondsText);
			}
		} else {
			if (hours > 0u) {
				stringBuilder.AppendFormat ("{0}:{1}:{2}", hoursText, minutesText, secondsText);
			} else {
				stringBuilder.AppendFormat ("{0}:{1}", minutesText, secondsText);
			}
		}
		return stringBuilder.ToString ();
	}

	public static bool RendererDirectX ()
	{
		return SystemInfo.graphicsDeviceVersion.StartsWith ("Direct");
	}

	public static void RandomiseArray (int[] arr)
	{
		// Fisher–Yates shuffle: each position from the end swaps with a random index from 0 up to
		// itself, inclusive.
		for (int i = arr.Length - 1; i > 0; i--) {
			int randomNumber = OIUtils.GetRandomNumber (0, i);
			int temp = arr [i];
			arr [i] = arr [randomNumber];
			arr [randomNumber] = temp;
		}
	}
}
