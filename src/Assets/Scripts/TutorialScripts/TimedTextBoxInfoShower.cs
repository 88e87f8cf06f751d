/*
 * Reveals queued text pieces on the attached TextMeshPro one at a time at a set interval, then
 * switches on a list of extra objects one at a time, then re-enables the back button. Callers run
 * init, queue pieces with addText or addLineBreak, and call show. Update does the timed reveal
 * once delayToStart has counted down.
 */
using System.Collections.Generic;
using UnityEngine;
using Library.Scripts.Utils;

public class TimedTextBoxInfoShower : MonoBehaviour {

    public struct ShowObject {
        public bool justReturn;
        public bool replaceLast;
        public string text;
        public GameObject alsoObject;
    }

    RequireComponent TextMeshPro;
    TMPro.TextMeshPro txt;
    string tempText;
    List<ShowObject> infoToShow;
    public float delayPerShow = 1f;
    public float delayToStart;
    public float curDelay;
    float sinceLastShow;
    bool showing;
    public GameObject[] postTextShowableObjects;
    public int postTextIndex;
    float lastSkip;

    /// <summary>
    /// The list and text component are created only on the first call, so init must run before
    /// addText or addLineBreak; later calls only clear the queue, the text and the extra objects.
    /// </summary>
    public void init() {
        if (infoToShow == null) {
            infoToShow = new List<ShowObject>();
            txt = gameObject.GetComponent<TMPro.TextMeshPro>();
        }
        infoToShow.Clear();
        txt.text = "";
        showing = false;
        foreach (GameObject g in postTextShowableObjects) {
            g.SetActive(false);
        }
        postTextIndex = 0;
    }

    public void addLineBreak() {
        ShowObject newShow = new ShowObject();
        newShow.text = "";
        newShow.replaceLast = false;
        newShow.justReturn = true;
        infoToShow.Add(newShow);
    }
    public void addText (string text, bool replaceLast = false, GameObject alsoObject = null) {
        ShowObject newShow = new ShowObject();
        newShow.text = text;
        newShow.replaceLast = replaceLast;
        newShow.justReturn = false;
        newShow.alsoObject = alsoObject;
        infoToShow.Add(newShow);
    }

    public void show () {
        showing = true;
        sinceLastShow = 0;
        tempText = "";
        curDelay = delayPerShow;
        lastSkip = -1;
    }

    /// <summary>
    /// With zero delay, the remaining pieces and objects appear one per frame.
    /// </summary>
    public void skip() {
        NoodleBackHandler.instance.backEnabled = true;
        curDelay = 0;
    }

    private void Update() {
        if (showing) {
            // delayToStart is used up and show does not reset it, so a second show starts without
            // the initial wait.
            if (delayToStart <= 0) {
                if (infoToShow.Count > 0) {
                    sinceLastShow += Time.deltaTime;
                    if (sinceLastShow > curDelay) {
                        ShowObject showingObject = infoToShow[0];
                        infoToShow.RemoveAt(0);
                        // A line break does not reset sinceLastShow, so the next piece follows on
                        // the next frame.
                        if (showingObject.justReturn) {
                            txt.text += "\n";
                        } else {
                            // replaceLast restores the text saved before the previous piece, so
                            // the new piece takes its place: after "A", adding "B" with
                            // replaceLast leaves "B", not "AB".
                            if (showingObject.replaceLast) {
                                txt.text = tempText;
                            }
                            tempText = txt.text;
                            txt.text += showingObject.text;
                            sinceLastShow = 0;
                            // An optional object is switched on together with its piece.
                            if (showingObject.alsoObject != null) {
                                showingObject.alsoObject.SetActive(true);
                            }
                        }
                        LocalizationText.Instance.SetTextSize(txt);
                    }
                } else if (postTextIndex < postTextShowableObjects.Length) {
                    sinceLastShow += Time.deltaTime;
                    if (sinceLastShow > curDelay) {
                        postTextShowableObjects[postTextIndex].SetActive(true);
                        postTextIndex++;
                        sinceLastShow = 0;
                    }
                } else {
                    // Once the text and extra objects are all shown, back presses are re-enabled
                    // and the reveal stops.
                    NoodleBackHandler.instance.backEnabled = true;
                    showing = false;
                }
            } else {
                delayToStart -= Time.deltaTime;
            }
        }
    }
}
