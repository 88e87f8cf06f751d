// Stand-in for the Unity engine (UnityEngine): Application, SystemInfo and their enums, set from environment variables.
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19,
		Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28,
		Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
		Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
		LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static string persistentDataPath { get; private set; }
		public static string temporaryCachePath { get; private set; }
		public static string dataPath { get; private set; }
		public static string streamingAssetsPath { get; private set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static RuntimePlatform platform { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		// Folder that http(s) URLs are served from (FLIPFLOP_WWW_ROOT); null means no network.
		public static string wwwRoot { get; set; }
		public static int targetFrameRate { get; set; } = 30;

		// Set by Quit(); the host sees it and ends the run.
		public static bool quitRequested;
		public static event Action quitRequestedEvent;
		// Every URL passed to OpenURL, in order (nothing is opened).
		public static readonly System.Collections.Generic.List<string> openedURLs = new System.Collections.Generic.List<string>();

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		static Application() { ResetFromEnvironment(); }

		static string Env(string name)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrWhiteSpace(v) ? null : v.Trim();
		}

		public static void ResetFromEnvironment()
		{
			string data = Env("FLIPFLOP_DATA");
			if (data == null)
			{
				string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				data = string.IsNullOrEmpty(home) ? Path.Combine(Directory.GetCurrentDirectory(), ".flipflop") : Path.Combine(home, ".flipflop");
			}
			data = Path.GetFullPath(data);
			Directory.CreateDirectory(data);
			persistentDataPath = data;
			temporaryCachePath = Path.Combine(data, "cache");
			Directory.CreateDirectory(temporaryCachePath);
			dataPath = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

			systemLanguage = Enum.TryParse(Env("FLIPFLOP_LANGUAGE") ?? "", true, out SystemLanguage lang) && Enum.IsDefined(typeof(SystemLanguage), lang) ? lang : SystemLanguage.English;
			platform = Enum.TryParse(Env("FLIPFLOP_PLATFORM") ?? "", true, out RuntimePlatform plat) && Enum.IsDefined(typeof(RuntimePlatform), plat) ? plat : RuntimePlatform.Android;

			string root = Env("FLIPFLOP_WWW_ROOT");
			wwwRoot = root == null ? null : Path.GetFullPath(root);
			internetReachability = wwwRoot == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

			string dbg = Env("FLIPFLOP_DEBUG_BUILD");
			Debug.isDebugBuild = dbg == "1" || string.Equals(dbg, "true", StringComparison.OrdinalIgnoreCase);

			targetFrameRate = 30;
			quitRequested = false;
			openedURLs.Clear();
			SystemInfo.ResetFromEnvironment();
		}

		public static void Quit()
		{
			Console.Error.WriteLine("Application.Quit");
			quitRequested = true;
			quitRequestedEvent?.Invoke();
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Host";
		public static string deviceName { get; set; } = "Host";

		static string uniqueId, uniqueIdFolder;

		// A random id kept in the data folder, so it stays the same for that folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string folder = Application.persistentDataPath;
				if (uniqueId != null && uniqueIdFolder == folder) return uniqueId;
				string file = Path.Combine(folder, "device-id.txt");
				string id = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
				if (id.Length == 0) { id = Guid.NewGuid().ToString("N"); File.WriteAllText(file, id); }
				uniqueIdFolder = folder;
				return uniqueId = id;
			}
		}

		public static void ResetFromEnvironment()
		{
			string m = Environment.GetEnvironmentVariable("FLIPFLOP_DEVICE_MODEL");
			deviceModel = string.IsNullOrWhiteSpace(m) ? "Host" : m.Trim();
			deviceName = deviceModel;
			uniqueId = null;
		}
	}
}
