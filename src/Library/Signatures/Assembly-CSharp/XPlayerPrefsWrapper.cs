/*
 * Adapts an XPlayerPrefs store, opened with the given file name, to IPlayerPrefs by forwarding
 * each call to the matching lower-case method. The getters without a default pass 0, 0f or an
 * empty string as the fallback. Removing or deleting keys affects only that store, not other
 * preference stores.
 */
using Bramerix.Scripts.PlayerPrefs;

public class XPlayerPrefsWrapper : IPlayerPrefs {
	public XPlayerPrefsWrapper(string fileName) {
		xPlayerPrefs = new XPlayerPrefs(fileName);
	}

	public void SetInt(string key, int value) {
		xPlayerPrefs.setInt(key, value);
	}

	public int GetInt(string key, int defaultValue) {
		return xPlayerPrefs.getInt(key, defaultValue);
	}

	public int GetInt(string key) {
		return xPlayerPrefs.getInt(key, 0);
	}

	public void SetFloat(string key, float value) {
		xPlayerPrefs.setFloat(key, value);
	}

	public float GetFloat(string key, float defaultValue) {
		return xPlayerPrefs.getFloat(key, defaultValue);
	}

	public float GetFloat(string key) {
		return xPlayerPrefs.getFloat(key, 0f);
	}

	public void SetString(string key, string value) {
		xPlayerPrefs.setString(key, value);
	}

	public string GetString(string key, string defaultValue) {
		return xPlayerPrefs.getString(key, defaultValue);
	}

	public string GetString(string key) {
		return xPlayerPrefs.getString(key, string.Empty);
	}

	public bool HasKey(string key) {
		return xPlayerPrefs.hasKey(key);
	}

	public void DeleteKey(string key) {
		xPlayerPrefs.deleteKey(key);
	}

	public void DeleteAll() {
		xPlayerPrefs.deleteAll();
	}

	public void Save() {
		xPlayerPrefs.save();
	}

	/// <summary>
	/// Created once in the constructor and never replaced, so every method works on the same
	/// file-backed store.
	/// </summary>
	private XPlayerPrefs xPlayerPrefs { get; set; }
}
