/*
 * On devices that Platform.isiPhoneX does not report as an iPhone X, adds the configured position
 * and scale offsets once at Start. When a RectTransform is assigned, it also sets its size to
 * rtWidth by rtHeight.
 */
using UnityEngine;

public class NotiPhoneXAdjustThis : MonoBehaviour {

    public Vector3                  position;
    public Vector3                  scale;
    public RectTransform            rectTransform;
    public float                    rtWidth;
    public float                    rtHeight;

    // Use this for initialization
    void Start () {
        if (!Platform.isiPhoneX()) {
            // Offsets are added to the scene values rather than replacing them.
            transform.localPosition += position;
            transform.localScale    += scale;
            if (rectTransform != null) {
                rectTransform.sizeDelta = new Vector2(rtWidth, rtHeight);
            }
        }
    }
}
