// Stand-in for the device plugins: Vibration (Android vibrator effects) records what it was asked to
// play, and DynamicText gives the host's accessibility text size (env FLIPFLOP_TEXT_SIZE, default 1).
using System;
using System.Globalization;
using UnityEngine;

public static class Vibration
{
	public static long[] lastPattern;
	public static int lastRepeat = -1;
	public static int count;

	public static void CreateOneShot(long milliseconds) { Record(new[] { 0L, milliseconds }, -1); }
	public static void CreateWaveform(long[] timings, int repeat) { Record((long[])timings.Clone(), repeat); }

	static void Record(long[] pattern, int repeat)
	{
		lastPattern = pattern;
		lastRepeat = repeat;
		count++;
		Debug.Log("Vibration: " + string.Join(",", pattern) + (repeat >= 0 ? " repeat " + repeat : ""));
	}
}

public static class DynamicText
{
	public static float getDynamicFontSize()
	{
		string v = Environment.GetEnvironmentVariable("FLIPFLOP_TEXT_SIZE");
		return float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float size) && size > 0f ? size : 1f;
	}
}
