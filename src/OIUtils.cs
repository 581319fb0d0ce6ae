using System;
using System.IO;
using System.Text;
using UnityEngine;
public class OIUtils
{
	/// <summary>
	/// Far below float precision for typical values, so this is effectively an exact equality test.
	/// </summary>
	public static float epsilon = 1E-36f;

	public static bool Approximately (float a, float b)
	{
		return Mathf.Abs (a - b) < OIUtils.epsilon;
	}

	/// <summary>
	/// Wraps into [0, 360); loops once per turn, so huge values are slow.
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
	/// Clockwise sweep in [0, 360); e.g. source 350, dest 10 gives 20.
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
		// Unity's int Range excludes the upper bound, hence the +1; upperInclusive of int.MaxValue
		// overflows.
		return UnityEngine.Random.Range (lowerInclusive, upperInclusive + 1);
	}

	public static void DeleteAllFilesInDirectory (string folderPath)
	{
		string[] files = Directory.GetFiles (folderPath);
		string[] array = files;
		for (int i = 0; i < array.Length; i++) {
			string path = array [i];
			File.Delete (path);
		}
	}

	/// <summary>
	/// Counts a leading minus as one digit: -42 gives 3, 0 gives 1.
	/// </summary>
	public static int GetIntDigitCount (int valueInt)
	{
		double num = (double)valueInt;
		int num2 = 0;
		if (num < 0.0) {
			num = -num;
			num2 = 1;
		}
		if (num <= 9.0) {
			return num2 + 1;
		}
		if (num <= 99.0) {
			return num2 + 2;
		}
		if (num <= 999.0) {
			return num2 + 3;
		}
		if (num <= 9999.0) {
			return num2 + 4;
		}
		if (num <= 99999.0) {
			return num2 + 5;
		}
		if (num <= 999999.0) {
			return num2 + 6;
		}
		if (num <= 9999999.0) {
			return num2 + 7;
		}
		if (num <= 99999999.0) {
			return num2 + 8;
		}
		if (num <= 999999999.0) {
			return num2 + 9;
		}
		return num2 + 10;
	}

	public static int GetDisplayPercentage (int total, int amount)
	{
		// amount * 100 is int math and can overflow before the conversion; total 0 gives an
		// undefined cast.
		return (int)((double)(amount * 100) / (double)total);
	}

	/// <summary>
	/// E.g. 90061 gives "1 day, 01:01:01"; under an hour gives "mm:ss".
	/// </summary>
	public static string ConvertSecondsToStringTime (uint secs)
	{
		StringBuilder stringBuilder = new StringBuilder (20);
		uint num = secs;
		uint num2 = num / 86400u;
		num -= num2 * 86400u;
		uint num3 = num / 3600u;
		num -= num3 * 3600u;
		uint num4 = num / 60u;
		num -= num4 * 60u;
		string text = num.ToString ("D2");
		string text2 = num4.ToString ("D2");
		string text3 = num3.ToString ("D2");
		if (num2 > 0u) {
			if (num2 > 1u) {
				stringBuilder.AppendFormat ("{0} days, {1}:{2}:{3}", new object[] {
					num2,
					text3,
					text2,
					text
				});
			} else {
				stringBuilder.AppendFormat ("{0} day, {1}:{2}:{3}", new object[] {
					num2,
					text3,
					text2,
					text
				});
			}
		} else {
			if (num3 > 0u) {
				stringBuilder.AppendFormat ("{0}:{1}:{2}", text3, text2, text);
			} else {
				stringBuilder.AppendFormat ("{0}:{1}", text2, text);
			}
		}
		return stringBuilder.ToString ();
	}

	public static bool RendererDirectX ()
	{
		return SystemInfo.graphicsDeviceVersion.StartsWith ("Direct");
	}

	/// <summary>
	/// Fisher-Yates shuffle in place; arrays of length 0 or 1 are left unchanged.
	/// </summary>
	public static void RandomiseArray (int[] arr)
	{
		for (int i = arr.Length - 1; i > 0; i--) {
			int randomNumber = OIUtils.GetRandomNumber (0, i);
			int num = arr [i];
			arr [i] = arr [randomNumber];
			arr [randomNumber] = num;
		}
	}
}
