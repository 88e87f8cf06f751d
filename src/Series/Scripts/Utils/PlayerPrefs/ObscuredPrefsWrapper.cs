/*
 * Implements IPlayerPrefs by forwarding each call to the static ObscuredPrefs class. All instances
 * therefore share one store, and the class keeps no state of its own. The getters without a
 * default call the matching ObscuredPrefs overloads, which choose their own fallback.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace Bramerix.Scripts.PlayerPrefs {
	public class ObscuredPrefsWrapper : IPlayerPrefs {
		public ObscuredPrefsWrapper() {}

		public void SetInt(string key, int value) {
			ObscuredPrefs.SetInt(key, value);
		}

		public int GetInt(string key, int defaultValue) {
			return ObscuredPrefs.GetInt(key, defaultValue);
		}

		public int GetInt(string key) {
			return ObscuredPrefs.GetInt(key);
		}

		public void SetFloat(string key, float value) {
			ObscuredPrefs.SetFloat(key, value);
		}

		public float GetFloat(string key, float defaultValue) {
			return ObscuredPrefs.GetFloat(key, defaultValue);
		}

		public float GetFloat(string key) {
			return ObscuredPrefs.GetFloat(key);
		}

		public void SetString(string key, string value) {
			ObscuredPrefs.SetString(key, value);
		}

		public string GetString(string key, string defaultValue) {
			return ObscuredPrefs.GetString(key, defaultValue);
		}

		public string GetString(string key) {
			return ObscuredPrefs.GetString(key);
		}

		public bool HasKey(string key) {
			return ObscuredPrefs.HasKey(key);
		}

		public void DeleteKey(string key) {
			ObscuredPrefs.DeleteKey(key);
		}

		/// <summary>
		/// Clears every key in the shared ObscuredPrefs store, not only keys written through this
		/// wrapper.
		/// </summary>
		public void DeleteAll() {
			ObscuredPrefs.DeleteAll();
		}

		public void Save() {
			ObscuredPrefs.Save();
		}
	}
}
