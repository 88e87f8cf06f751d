/*
 * Turns a chosen Behaviour on or off according to whether a DisplayableItem is visible. Start
 * subscribes to the item's visibilityUpdated event and OnDestroy unsubscribes. Start also applies
 * the rule once, so the Behaviour is correct before any event arrives.
 */
using System.Collections;
using System.Collections.Generic;
using PridaLia;
using Library.Scripts.UI.DisplayCollection;
using UnityEngine;

public class DisableComponentVisibilityUpdated : MonoBehaviour {
    [SerializeField] private Behaviour m_toChange;
    [SerializeField] private bool m_enabledOnVisible;
    [SerializeField] private DisplayableItem m_displayableItem;

    private Behaviour toChange { get {return m_toChange;} }
    private bool enabledOnVisible { get { return m_enabledOnVisible; } }
    /// <summary>
    /// Falls back to the DisplayableItem on this GameObject when none is assigned in the inspector.
    /// </summary>
    private DisplayableItem displayableItem { get { if (m_displayableItem == null) {m_displayableItem = GetComponent<DisplayableItem>();}  return m_displayableItem; } }

    private void Start() {
        displayableItem.visibilityUpdated.AddListener(VisibilityUpdated);

        VisibilityUpdated(displayableItem);
    }

    private void OnDestroy() {
        displayableItem.visibilityUpdated.RemoveListener(VisibilityUpdated);
    }

    private void VisibilityUpdated(DisplayableItem item) {
        StartCoroutine(VisibilityUpdatedAsync());
    }

    /// <summary>
    /// Waits for the end of the frame, then reads visible.
    /// </summary>
    private IEnumerator VisibilityUpdatedAsync() {
        yield return new WaitForEndOfFrame();

        // With m_enabledOnVisible false, the Behaviour is enabled only while the item is hidden.
        toChange.enabled = enabledOnVisible == displayableItem.visible;
    }
}
