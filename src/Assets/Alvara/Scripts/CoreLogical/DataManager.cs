/*
 * Helpers that read one typed value from a parsed JSON object held as a Dictionary<string,
 * object>. Each looks up the key; when the key is absent it returns false and leaves the caller's
 * ref variable as it was, so a value set beforehand acts as a default. When the key is present it
 * converts the stored object, writes it to the ref variable and returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiniJSON
{
	public class Util
	{
		public static bool ParseString(Dictionary<string, object> dict, string name, ref string value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// The stored value must be non-null; numbers and bools come back as their ToString
				// text, so a boxed 42 gives "42".
				value = obj.ToString();
				result = true;
			}
			return result;
		}
		public static bool ParseBool(Dictionary<string, object> dict, string name, ref bool value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// A direct unbox, so the stored object must be a boxed bool; a number or a string
				// throws InvalidCastException.
				value = (bool)obj;
				result = true;
			}
			return result;
		}
		public static bool ParseInt(Dictionary<string, object> dict, string name, ref int value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// Convert.ChangeType accepts a boxed long, a double or a numeric string. Doubles
				// round to the nearest even integer, so 2.5 gives 2 and 3.5 gives 4, and values
				// beyond int range throw OverflowException.
				value = (int)Convert.ChangeType(obj, typeof(int));
				result = true;
			}
			return result;
		}
		public static bool ParseFloat(Dictionary<string, object> dict, string name, ref float value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// Same conversion path as ParseInt; a stored double is narrowed to float and may
				// lose precision.
				value = (float)Convert.ChangeType(obj, typeof(float));
				result = true;
			}
			return result;
		}
		public static bool ParseDouble(Dictionary<string, object> dict, string name, ref double value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				value = (double)Convert.ChangeType(obj, typeof(double));
				result = true;
			}
			return result;
		}
		public static bool ParseEnum<T>(Dictionary<string, object> dict, string name, ref T value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// The stored value must be a string that names a member exactly, including case:
				// "Red" succeeds for a member Red, but "red" returns false and leaves value
				// unchanged. A non-string becomes null through "as", and Enum.IsDefined throws on
				// null.
				if (!Enum.IsDefined(typeof(T), obj as string))
				{
					result = false;
				}
				else
				{
					value = (T)Enum.Parse(typeof(T), obj as string);
					result = true;
				}
			}
			return result;
		}
		public static bool ParseVector3(Dictionary<string, object> dict, string name, ref Vector3 value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}
		public static bool ParseDateTime(Dictionary<string, object> dict, string name, ref DateTime value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// Parsed with the current culture's rules; the stored value must be a string, or
				// the parse throws.
				value = DateTime.Parse(obj as string);
				result = true;
			}
			return result;
		}
		public static bool ParseDict(Dictionary<string, object> dict, string name, ref Dictionary<string, object> value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// "as" yields null when the stored value is not a nested object, yet the method
				// still returns true, so callers must check value for null.
				value = obj as Dictionary<string, object>;
				result = true;
			}
			return result;
		}
		public static bool ParseList(Dictionary<string, object> dict, string name, ref List<object> value)
		{
			object obj;
			bool result;
			if (!dict.TryGetValue(name, out obj))
			{
				result = false;
			}
			else
			{
				// As with ParseDict, a stored value that is not a List<object> leaves value null
				// while the method returns true.
				value = obj as List<object>;
				result = true;
			}
			return result;
		}
	}
}
