// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in Application.persistentDataPath/playerprefs.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FileName = "playerprefs.json";
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static readonly object gate = new object();

		public static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

		static PlayerPrefs() { Reload(); }

		// Forgets what is in memory and reads the file again (missing or broken file: empty).
		public static void Reload()
		{
			lock (gate)
			{
				values.Clear();
				string path = FilePath;
				if (!File.Exists(path)) return;
				try
				{
					using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						string type = p.Value[0].GetString(), text = p.Value[1].GetString();
						if (type == "int") values[p.Name] = int.Parse(text, CultureInfo.InvariantCulture);
						else if (type == "float") values[p.Name] = float.Parse(text, CultureInfo.InvariantCulture);
						else values[p.Name] = text;
					}
				}
				catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message); }
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				string path = FilePath;
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (var stream = new MemoryStream())
				{
					using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					{
						w.WriteStartObject();
						foreach (var kv in values)
						{
							w.WriteStartArray(kv.Key);
							if (kv.Value is int i) { w.WriteStringValue("int"); w.WriteStringValue(i.ToString(CultureInfo.InvariantCulture)); }
							else if (kv.Value is float f) { w.WriteStringValue("float"); w.WriteStringValue(f.ToString("R", CultureInfo.InvariantCulture)); }
							else { w.WriteStringValue("string"); w.WriteStringValue((string)kv.Value); }
							w.WriteEndArray();
						}
						w.WriteEndObject();
					}
					string tmp = path + ".tmp";
					File.WriteAllBytes(tmp, stream.ToArray());
					File.Move(tmp, path, true);
				}
			}
		}

		static void Set(string key, object value) { if (key == null) throw new ArgumentNullException(nameof(key)); lock (gate) values[key] = value; }
		static T Get<T>(string key, T defaultValue) { lock (gate) return key != null && values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public static string GetString(string key) => Get(key, "");
		public static bool HasKey(string key) { lock (gate) return key != null && values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (gate) if (key != null) values.Remove(key); }
		public static void DeleteAll() { lock (gate) values.Clear(); }
	}
}
