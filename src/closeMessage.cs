/*
 * Shows the update notes once for each notes version and closes itself otherwise.
 */
using UnityEngine;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class closeMessage : MonoBehaviour
{
    public TextMeshPro updateNotesText;
    public TextAsset updateNotes_txt;

    void Start()
    {
        int latestVersion = 1;

        // The file holds a version number, a tilde and then the notes; for example, "3~Fixes"
        // gives version 3.
        string[] subStrings = updateNotes_txt.text.Split('~');
        latestVersion = int.Parse(subStrings[0]);
        updateNotesText.text = subStrings[1];

        // A stored version that differs, including the default 0 on first run, keeps the panel
        // open and saves the new version.
        if (ObscuredPrefs.GetInt("update_latest", 0) != latestVersion)
        {
            ObscuredPrefs.SetInt("update_latest", latestVersion);
            ObscuredPrefs.Save();
        }
        else
        {
            close();
        }
    }

    void review()
    {
    }

    void close()
    {
        gameObject.SetActive(false);
    }
}
