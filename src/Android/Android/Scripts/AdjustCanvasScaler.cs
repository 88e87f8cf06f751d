/*
 * Keeps the CanvasScaler on this object matching height when the screen is wider than its
 * reference aspect, and width otherwise. The check runs on every frame, so rotation and resizing
 * are followed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustCanvasScaler : MonoBehaviour {
    private CanvasScaler m_canvasScaler;

    private CanvasScaler canvasScaler { get { return (!!m_canvasScaler) ? m_canvasScaler : (m_canvasScaler = GetComponent<CanvasScaler>()); } }

    private void Start() {
        UpdateReferenceResolution();
    }

    private void Update() {
        UpdateReferenceResolution();
    }

    private void UpdateReferenceResolution() {
        Vector2 referenceResolution = canvasScaler.referenceResolution;
        float widthHeightRatio = referenceResolution.x/referenceResolution.y;

        float currentRatio = (float)Screen.width/Screen.height;

        // Example: a 1080x1920 reference gives 0.5625, and a 1920x1080 screen gives 1.78, so the
        // scaler matches height (1).
        canvasScaler.matchWidthOrHeight = (currentRatio > widthHeightRatio) ? 1 : 0;
    }
}
