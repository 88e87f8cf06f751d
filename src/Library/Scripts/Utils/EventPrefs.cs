using System.Collections.Generic;
using Bramerix.Scripts.PlayerPrefs;
using UnityEngine.Events;

namespace Library.Scripts.Utils {
	// Prefs that tell listeners when a key is set or deleted. Stored through ObscuredPrefs,
	// so keys written with ObscuredPrefs directly are the same keys here.
	public static class EventPrefs {
		private static readonly IPlayerPrefs prefs = new ObscuredPrefsWrapper();
		private static readonly Dictionary<string, List<UnityAction<string>>> listeners = new Dictionary<string, List<UnityAction<string>>>();
		private static readonly object listenersLock = new object();

		public static bool GetBool(string key, bool defaultValue) {
			return prefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value) {
			prefs.SetInt(key, value ? 1 : 0);
			Invoke(key);
		}

		public static void DeleteKey(string key) {
			prefs.DeleteKey(key);
			Invoke(key);
		}

		public static void Save() {
			prefs.Save();
		}

		// invokeNow: call the listener at once, as if the key had just changed.
		public static void AddListener(string key, UnityAction<string> listener, bool invokeNow) {
			lock (listenersLock) {
				List<UnityAction<string>> keyListeners;
				if (!listeners.TryGetValue(key, out keyListeners))
					listeners[key] = keyListeners = new List<UnityAction<string>>();
				keyListeners.Add(listener);
			}

			if (invokeNow)
				listener(key);
		}

		public static void RemoveListener(string key, UnityAction<string> listener) {
			lock (listenersLock) {
				List<UnityAction<string>> keyListeners;
				if (!listeners.TryGetValue(key, out keyListeners))
					return;
				keyListeners.Remove(listener);
				if (keyListeners.Count == 0)
					listeners.Remove(key);
			}
		}

		private static void Invoke(string key) {
			UnityAction<string>[] toCall;
			lock (listenersLock) {
				List<UnityAction<string>> keyListeners;
				if (!listeners.TryGetValue(key, out keyListeners))
					return;
				toCall = keyListeners.ToArray();
			}

			foreach (UnityAction<string> listener in toCall)
				listener(key);
		}
	}
}
