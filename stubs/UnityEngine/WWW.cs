// Stand-in for the Unity engine (UnityEngine): WWW reads files; http(s) URLs come from the folder FLIPFLOP_WWW_ROOT names
// (root/host/path), and without it they fail with "no network". It never touches the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		byte[] data = Array.Empty<byte>();

		public WWW(string url)
		{
			this.url = url;
			Load();
		}

		public string url { get; }
		public string error { get; private set; }
		public byte[] bytes => data;
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
		public override bool keepWaiting => false;

		public AssetBundle assetBundle { get { Debug.LogError("WWW.assetBundle: '" + url + "' is not an asset bundle"); return null; } }

		public void Dispose() { }

		void Load()
		{
			string path, problem;
			try { path = Resolve(url, out problem); }
			catch (Exception e) { path = null; problem = e.Message; }
			error = problem;
			if (path == null) return;
			if (!File.Exists(path)) { error = "404 Not Found"; return; }
			try { data = File.ReadAllBytes(path); responseHeaders["STATUS"] = "HTTP/1.1 200 OK"; }
			catch (Exception e) { error = e.Message; }
		}

		// The file a URL stands for, or null with an error.
		static string Resolve(string url, out string error)
		{
			error = null;
			if (string.IsNullOrEmpty(url)) { error = "Empty URL"; return null; }
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				string root = Application.wwwRoot;
				if (root == null) { error = "Cannot resolve destination host: no network"; return null; }
				var uri = new Uri(url);
				string rel = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
				string full = Path.GetFullPath(Path.Combine(root, uri.Host, rel));
				string top = Path.GetFullPath(Path.Combine(root, uri.Host)) + Path.DirectorySeparatorChar;
				if (!full.StartsWith(top, StringComparison.Ordinal)) { error = "403 Forbidden"; return null; }
				return full;
			}
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				return Uri.UnescapeDataString(new Uri(url).LocalPath);
			if (url.Contains("://")) { error = "Unsupported protocol: " + url; return null; }
			return url;
		}
	}

	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
