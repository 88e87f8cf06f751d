/*
 * Standalone static helpers: a reflection call into Toggle's non-public Set, an in-place shuffle,
 * linear remapping, Vector3 component edits, a JSON string lookup, hex colour conversion, and
 * clock-based seeds, titles and time formatting. UISetExtensions' static constructor must find its
 * target before Set can work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class UISetExtensions
{
	static MethodInfo toggleSetMethod;

	static UISetExtensions()
	{
		// Takes the first non-public instance method named Set that has two parameters. If none
		// matches, toggleSetMethod stays null and every Set call throws.
		var methods = typeof(Toggle).GetMethods(BindingFlags.Instance|BindingFlags.NonPublic);
		for (int i = 0; i < methods.Length; i++)
		{
			if (methods[i].Name=="Set" && methods[i].GetParameters().Length==2)
			{
				toggleSetMethod = methods[i];
				break;
			}
		}
	}
	
	public static void Set (this Toggle instance, bool value, bool sendCallback)
	{
		toggleSetMethod.Invoke(instance, new object[] { value, sendCallback });
	}
}


public static class ExtensionMethods
{
	public static void Shuffle<T>(this IList<T> list)
	{
		// Works from the end of the list. The int upper bound of Random.Range is exclusive, so k
		// spans 0 to n and an element may stay in place.
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = UnityEngine.Random.Range(0, n+1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	public static float Remap (this float value, float from1, float to1, float from2, float to2) {
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
	
	/// <summary>
	/// Clamps into [from1, to1] first, so RemapClamped(20, 0, 15, 5, 0) yields 0. An equal from1
	/// and to1 divides by zero.
	/// </summary>
	public static float RemapClamped (this float value, float from1, float to1, float from2, float to2) {
		if(value < from1) {
			value = from1;
		}
		if(value > to1) {
			value = to1;
		}
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	/// <summary>
	/// Vector3 is a struct, so these return an edited copy and the caller must assign the result.
	/// </summary>
	public static Vector3 MoveXTo(this Vector3 v, float to) { v.x = to; return v; }
	public static Vector3 MoveYTo(this Vector3 v, float to) { v.y = to; return v; }
	public static Vector3 MoveZTo(this Vector3 v, float to) { v.z = to; return v; }
	public static Vector3 AddXTo(this Vector3 v, float to) { v.x += to; return v; }
	public static Vector3 AddYTo(this Vector3 v, float to) { v.y += to; return v; }
	public static Vector3 AddZTo(this Vector3 v, float to) { v.z += to; return v; }
	
	/// <summary>
	/// Finds the first "key":" pattern and returns the text up to the next quote, so {"id":"abc"}
	/// with key id gives abc. Only string values written without spaces after the colon match. A
	/// missing key gives an empty string.
	/// </summary>
	public static string getJsonVar(this string text, string key) {
		if(text == "{}") {
			return string.Empty;
		}
		key = "\"" + key + "\":\"";

		var indexOfTarget = text.IndexOf(key);
		Debug.Log("!!!" + indexOfTarget);
		if(indexOfTarget < 0) {
			return string.Empty;
		}
		indexOfTarget += key.Length;
		int count = text.Substring(indexOfTarget).IndexOf("\"");
		return text.Substring(indexOfTarget, count);
	}
}

public static class ColorX
{	
	static string GetHex(int num)
	{
		return string.Empty + "0123456789ABCDEF"[num];
	}
	
	/// <summary>
	/// Only uppercase digits are recognised. Anything else yields -1.
	/// </summary>
	static int HexToInt(char hexChar)
	{
		switch (hexChar)
		{
		case '0': return 0;
		case '1': return 1;
		case '2': return 2;
		case '3': return 3;
		case '4': return 4;
		case '5': return 5;
		case '6': return 6;
		case '7': return 7;
		case '8': return 8;
		case '9': return 9;
		case 'A': return 10;
		case 'B': return 11;
		case 'C': return 12;
		case 'D': return 13;
		case 'E': return 14;
		case 'F': return 15;
		}
		return -1;
	}
	
	/// <summary>
	/// Each channel is scaled to 0..255, rounded and split into two digits. (1, 0.5, 0) gives FF,
	/// 80 and 00, so the result is FF8000, with no leading #.
	/// </summary>
	public static string RGBToHex(Color color)
	{
		float r = color.r * 255;
		float g = color.g * 255;
		float b = color.b * 255;
		
		string rs = GetHex(Mathf.RoundToInt(r) / 16);
		string rhs = GetHex(Mathf.RoundToInt(r) % 16);

		string gs = GetHex(Mathf.RoundToInt(g) / 16);
		string ghs = GetHex(Mathf.RoundToInt(g) % 16);

		string bs = GetHex(Mathf.RoundToInt(b) / 16);
		string bhs = GetHex(Mathf.RoundToInt(b) % 16);

		return rs + rhs + gs + ghs + bs + bhs;
	}
	
	/// <summary>
	/// Expects six uppercase hex digits with no #, read in pairs. Alpha is always 1.
	/// </summary>
	public static Color HexToRGB(string color)
	{
		float r = ((float)HexToInt(color[1]) + (float)HexToInt(color[0])*16) / 255;
		float g = ((float)HexToInt(color[3]) + (float)HexToInt(color[2])*16) / 255;
		float b = ((float)HexToInt(color[5]) + (float)HexToInt(color[4])*16) / 255;

		return new Color { r = r, g = g, b = b, a = 1 };
	}

	
}

public static class MileraExtensions
{
	/// <summary>
	/// Adds the millisecond to the year offset and scales that sum by 1000000. It then adds the day
	/// of year times 1000, plus the hour, minute and second.
	/// </summary>
	public static int getRandomSeed() {
		DateTime curDate = DateTime.Now;
		int trueSeed = (
		                	(curDate.Year - 2016 + curDate.Millisecond) * 1000000
		                	+
		                	curDate.DayOfYear * 1000
		                	+
		                	curDate.Hour
		                	+
		                	curDate.Minute
		                	+
		                	curDate.Second
		                );

		return trueSeed;
	}

	/// <summary>
	/// The date backDay days ago as an eight-digit yyyyMMdd integer.
	/// </summary>
	public static int getDailySeed(int backDay = 0) {
		return int.Parse(DateTime.Now.AddDays(backDay*-1).ToString("yyyyMMdd"));
	}

	/// <summary>
	/// The year of the date backWeek weeks ago times 10000, plus 10000000, plus the week number.
	/// </summary>
	public static int getWeeklySeed(int backWeek = 0) {
		int weeknum = getWeekNumber(backWeek);
		return int.Parse(DateTime.Now.AddDays(backWeek*-7).ToString("yyyy") + "0000")+10000000 + weeknum;
	}

	/// <summary>
	/// Week of the year from the current culture's calendar. Weeks start on Monday, and week 1 is
	/// the first week with at least four days in the year.
	/// </summary>
	public static int getWeekNumber(int backWeek = 0) {
		CalendarWeekRule weekRule = CalendarWeekRule.FirstFourDayWeek;
		DayOfWeek startingDayOfWeek = DayOfWeek.Monday;
			
		System.Globalization.Calendar calendar = System.Threading.Thread.CurrentThread.CurrentCulture.Calendar;
		int weekNum = calendar.GetWeekOfYear(DateTime.Now.AddDays(backWeek*-7), weekRule, startingDayOfWeek);
		return weekNum;
	}

	public static string getWeekTitle(int backWeek = 0) {
		int weekNum = getWeekNumber(backWeek);
		return DateTime.Now.AddDays(backWeek*-7).Year + " - Week " + weekNum;
	}

	public static string getDayTitle(int backDay = 0) {
		var curDay = DateTime.Now.AddDays(backDay*-1);
		return curDay.ToString("dddd MMMM d") + getEndingForDay(curDay.Day) + ", " + curDay.ToString("yyyy");
	}

	/// <summary>
	/// Looks back up to six days for the date whose daily seed equals forSeed and appends that date
	/// as yyyyMMdd. With no match, today is used.
	/// </summary>
	public static string getDayHashtag(int forSeed) {
		string k = "#Typeshift";
		int backVal = 0;
		for (int i = 0; i < 7; i++) {
			if(getDailySeed(i) == forSeed) {
				backVal = i;
				break;
			}		
		}
		k += DateTime.Now.AddDays(backVal*-1).ToString("yyyyMMdd");
		return k;
	}

	/// <summary>
	/// Same search over weekly seeds, up to six weeks back. It then appends the year and the
	/// unpadded week number.
	/// </summary>
	public static string getWeekHashtag(int forSeed) {
		string k = "#typeshift";
		int backVal = 0;
		for (int i = 0; i < 7; i++) {
			if(getWeeklySeed(i) == forSeed) {
				backVal = i;
				break;
			}
		}
		int weeknum = getWeekNumber(backVal);
		k += DateTime.Now.AddDays(backVal*-7).ToString("yyyy") + weeknum;
		
		return k;
	}

	/// <summary>
	/// 125 seconds gives 2m 5s, or 2m and 5s on separate lines with lineBreak. Under a minute, only
	/// seconds are shown.
	/// </summary>
	public static string secsToString(int s, bool lineBreak = false) {
		int m = Mathf.FloorToInt(s / 60);
		int sec = s - (m * 60);

		if (m == 0) {
			return sec + "s";
		} else {
			if(lineBreak) {
				return m + "m" + "\n" + sec + "s";
			} else {
				return m + "m" + " " + sec + "s";
			}
		} 
	}

	/// <summary>
	/// Minutes are not capped, so 3725 seconds gives 62m 5s.
	/// </summary>
	public static string secsToStringWithHours(int s) {
		int m = Mathf.FloorToInt(s / 60);
		int sec = s - (m * 60);
		
		if (m == 0) {
			return sec + "s";
		} else {
			return m + "m" + " " + sec + "s";
		} 
	}

	public static string getPercentInt(int part, int total) {
		// Floors the result, so 1 of 3 gives 33.
		return Mathf.FloorToInt((float)part / (float)total * 100).ToString();
	}

	public static string getDailyPackName(int daysBack = 0) {
		return DateTime.Now.AddDays(daysBack*-1).ToString("yyyy_MM");
	}

	public static int getDay(int daysBack = 0) {
		return DateTime.Now.AddDays(daysBack*-1).Day;
	}

	/// <summary>
	/// Sunday, which is 0 in DayOfWeek, becomes 7, so Monday to Sunday run 1 to 7.
	/// </summary>
	public static int getDayOfWeek(int daysBack = 0) {
		int dayOfWeek = (int)DateTime.Now.AddDays(daysBack*-1).DayOfWeek;

		if(dayOfWeek == 0)
			return 7;
		else
			return (int)DateTime.Now.AddDays(daysBack*-1).DayOfWeek;
	}

	public static string getEndingForDay(int day) {
		//edge cases: 11, 12, 13 are always th
		if(day == 11 || day == 12 || day == 13)
			return "th";

		// The last digit picks the suffix: 21 gives st, 22 nd, 23 rd and all others th.
		int dayMod10 = 0;
		
		if(day < 10)
			dayMod10 = day;
		else
			dayMod10 = day-Mathf.FloorToInt(day/10)*10;
			
		if(dayMod10 == 1)
			return "st";
		else if(dayMod10 == 2)
			return "nd";
		else if(dayMod10 == 3)
			return "rd";
		else
			return "th";
	}

	public static string getRandomString(int length)
	{
		const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		var str = new char[length];
		var random = new System.Random();
		
		for (int i = 0; i < str.Length; i++) {
			str[i] = chars[random.Next(chars.Length)];
		}
		
		return new string(str);
	}
}
