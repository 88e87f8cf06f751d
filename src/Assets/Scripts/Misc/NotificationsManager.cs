/*
 * Queues notification strings and shows them one at a time as a banner that slides in, holds and
 * slides out. add appends to the queue, and Update starts the head entry whenever no banner is
 * active. The entry stays at the head while on screen and is removed only when the slide-out
 * completes in hidNotifier. hidNotifier also clears the busy flag so the next entry can start.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationManager : MonoBehaviour {

    public GameObject   notification;
    public TMPro.TextMeshPro notificationText;
    List<string>        notifiersToShow;
    bool                showingNotifier;

    // Use this for initialization
    void Start () {
        notifiersToShow = new List<string>();
        showingNotifier = false;
    }
    
    // Update is called once per frame
    void Update () {
        // showingNotifier stops Update from restarting the head entry every frame while it is
        // displayed.
        if (!showingNotifier && notifiersToShow.Count > 0) {
            showNotifier(notifiersToShow[0]);
        }
    }

    public void add(string notificationText) {
        notifiersToShow.Add(notificationText);
    }

    public void testNotifier() {
        add("test notification!");
    }

    void showNotifier(string text) {
        showingNotifier = true;
        AUDIO.AudioManager.PlayNotificationSound();
        notificationText.text = text;
        LocalizationText.Instance.SetTextSize(notificationText);
        notification.SetActive(true);
        LeanTween.cancel(notification);
        // Cancels any running tween and snaps the banner to its hidden y, then slides it to the
        // shown y over 0.35 s.
        notification.transform.localPosition = notification.transform.localPosition.MoveYTo(12 + iPhoneXAdjust.notifierHideAdjust);
        LeanTween.moveLocalY(notification, 10.04f + iPhoneXAdjust.notifierShowAdjust, .35f).setEase(LeanTweenType.easeOutCubic).setOnComplete(notifierShown);
    }

    void notifierShown() {
        LeanTween.cancel(notification);
        notification.transform.localPosition = notification.transform.localPosition.MoveYTo(10.04f + iPhoneXAdjust.notifierShowAdjust);
        // Holds the banner for 5 s, then slides it out over 0.35 s.
        LeanTween.moveLocalY(notification, 12 + iPhoneXAdjust.notifierHideAdjust, .35f).setDelay(5).setEase(LeanTweenType.easeInCubic).setOnComplete(hidNotifier);
    }

    /// <summary>
    /// Cuts the 5 s hold short; does nothing when no banner is active.
    /// </summary>
    public void hideNotifier() {
        if (showingNotifier) {
            LeanTween.cancel(notification);
            LeanTween.moveLocalY(notification, 12 + iPhoneXAdjust.notifierHideAdjust, .35f).setEase(LeanTweenType.easeInCubic).setOnComplete(hidNotifier);
        }
    }

    void hidNotifier() {
        notifiersToShow.RemoveAt(0);
        showingNotifier = false;
        notification.SetActive(false);
    }
}
