/*
 * Only after firstLaunch is nonzero, adds 5 to secondsSinceLastAd in PlayerPrefs every 5 seconds,
 * so the count persists between sessions.
 */
using System.Collections;
using UnityEngine;

public class NoodleTimer : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("firstLaunch", 0) != 0) StartCoroutine(timer());
    }

    IEnumerator timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(5.0f);
            PlayerPrefs.SetInt("secondsSinceLastAd", PlayerPrefs.GetInt("secondsSinceLastAd", 0) + 5);
        }
    }
}
