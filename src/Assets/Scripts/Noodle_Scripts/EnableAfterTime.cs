/*
 * Activates toEnable once, after waiting the given seconds (0.2 by default) from Start, through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class EnableAfterTime : MonoBehaviour {
    public GameObject toEnable;
    public float seconds = 0.2f;
	void Start () {	
        StartCoroutine(enableAfter(seconds));
	}

    IEnumerator enableAfter(float time)
    {
        yield return new WaitForSeconds(time);
        toEnable.SetActive(true);
    }
}
