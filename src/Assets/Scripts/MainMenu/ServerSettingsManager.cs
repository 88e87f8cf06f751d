/*
 * Loads key=value settings from a remote text file, with the copy cached in ObscuredPrefs from the
 * last good fetch as fallback. Start applies the cached text at once, then Check downloads the
 * file. On success the text is parsed over the existing entries, settingsRetrieved is set and the
 * text is cached for the next launch. The typed getters return the caller's default for unknown
 * keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerSettingsManager : MonoBehaviour {

    Dictionary<string, string> settings;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredString settingsLocation;
    public bool settingsRetrieved;

	// Use this for initialization
	void Awake () {
        // A random number from 1 to 99,999,999 is appended as a query value, so each launch
        // requests a different URL.
        settingsLocation = "http://www.settings-host.example/gamesettings/flipflop.txt?t=" + Random.Range(1, 100000000);
        settings = new Dictionary<string, string>();
    }

    void Start() {
        setSettings(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("serverSettings", ""));
        StartCoroutine(Check());
        // Check yields on the request before it can set the flag, so this reset runs first and the
        // flag turns true only after a later successful download.
        settingsRetrieved = false;
    }

    IEnumerator Check() {
        WWW w = new WWW(settingsLocation);
        yield return w;
        // On a network error the cached settings stay in effect.
        if (w.error != null) {
            //unable to retreive
        } else {
            setSettings(w.text);
            settingsRetrieved = true;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("serverSettings", w.text);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        }
    }

    void setSettings(string settingsString) {
        // Lines split on CR or LF with blanks dropped. Each line splits at '=', lines without one
        // are skipped, and only the first two pieces count, so "a=b=c" stores b under a. Later
        // duplicates overwrite earlier ones, and keys missing from new text keep their old values.
        List<string> lines = new List<string>(settingsString.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries));
        foreach (string line in lines) {
            string[] comp = line.Split('=');
            if (comp.Length < 2)
                continue;
            if (settings.ContainsKey(comp[0])) {
                settings[comp[0]] = comp[1];
            } else {
                settings.Add(comp[0], comp[1]);
            }
        }
    }

    public bool getBool(string key, bool def) {
        if (!settings.ContainsKey(key))
            return def;
        // Only the exact string "1" counts as true; anything else is false.
        if (settings[key] == "1")
            return true;
        return false;
    }

    public int getInt(string key, int def) {
        if (!settings.ContainsKey(key))
            return def;
        // int.Parse throws on a non-numeric value instead of returning the default.
        return int.Parse(settings[key]);
    }

    public string getString(string key, string def) {
        if (!settings.ContainsKey(key))
            return def;
        return settings[key];
    }

}
