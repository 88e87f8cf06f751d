/*
 * Sorts the screen by its width-to-height ratio and moves, scales and resizes this transform using
 * the matching per-device setting. Platform compares Screen.width / Screen.height against fixed
 * ratios with a tolerance of 0.01. adjust runs in Awake and tries the checks in a fixed order. It
 * applies the first setting that matches and leaves the transform unchanged when none do.
 */
using UnityEngine;

/// <summary>
/// Used in the game to adjust a transform based on the aspect ratio of the screen.
/// </summary>


public static class Platform {
    public static bool isiPhone() {
        // The float cast avoids integer division, which would give 0 for any portrait screen.
        if (Mathf.Abs((float)Screen.width / Screen.height - (0.666666666667f)) < 0.01) {
            return true;
        }
        return false;
    }

    public static bool isiPhoneTall() {
        if (Mathf.Abs((float)Screen.width / Screen.height - (0.562218890555f)) < 0.01) {
            return true;

        }
        return false;
    }

    public static bool isiPhoneX() {
        if (Mathf.Abs((float)Screen.width / Screen.height - (0.461822660099f)) < 0.01) {
            return true;
        }

        if (Mathf.Abs((float)Screen.width / Screen.height - (0.462053571429f)) < 0.01) {
            return true;
        }

        if (Mathf.Abs((float)Screen.width / Screen.height - (0.462053571429f)) < 0.01) {
            return true;
        }

        return false;
    }

    public static bool isiPad() {
        // A 1536 by 2048 screen gives exactly 0.75 and matches here.
        if (Mathf.Abs((float)Screen.width / Screen.height - (0.75f)) < 0.01) {
            return true;
        }

        //1536 2048
        if (Mathf.Abs((float)Screen.width / Screen.height - (0.75f)) < 0.01) {
            return true;
        }

        if (Mathf.Abs((float)Screen.width / Screen.height - (0.749633968001f)) < 0.01) {
            return true;
        }

        //1668 2388
        if (Mathf.Abs((float)Screen.width / Screen.height - (0.698492462312f)) < 0.01) {
            return true;
        }
        return false;
    }

    public static bool isFullScreen() {

        Debug.Log("isfullScreen" + Screen.height / Screen.width);
        // True when the screen is at least twice as tall as wide; for example, 1080 by 2160 gives
        // 2.0 and passes.
        if ((float)Screen.height / Screen.width >= 2f) {
            return true;
        }

        return false;
    }
}

public class AspectRatioAdjuster : MonoBehaviour
{
    public AAA_Setting iPhone;
    public AAA_Setting iPhoneTall;
    public AAA_Setting iPhoneX;
    public AAA_Setting iPad;

    // Use this for initialization
    void Awake()
    {
        adjust();
    }

    public void adjust()
    {
        if (Platform.isiPhone())
        {
            applyAAA(iPhone);
        }
        else if (Platform.isiPhoneTall())
        {
            applyAAA(iPhoneTall);
        }
        else if (Platform.isiPhoneX())
        {
            applyAAA(iPhoneX);
        }
        else if (Platform.isiPad())
        {
            applyAAA(iPad);
        }
    }

    public void applyAAA(AAA_Setting setting)
    {
        // With addValues the setting is an offset added to the current values, so each public call
        // to adjust adds it again; otherwise it replaces them.
        if (setting.addValues)
        {
            transform.localPosition += setting.position;
        }
        else
        {
            transform.localPosition = setting.position;
        }

        if (setting.addValues)
        {
            transform.localScale += setting.scale;
        }
        else
        {
            transform.localScale = setting.scale;
        }

        // The RectTransform resize is optional and always uses rtWidth and rtHeight as absolute
        // sizes, whatever addValues says.
        if(setting.rectTransform != null)
        {
            setting.rectTransform.sizeDelta = new Vector2(setting.rtWidth, setting.rtHeight);
        }
    }

    /// <summary>
    /// Copies the current local position and scale into all four settings as starting values.
    /// </summary>
    public void copyDefaults()
    {
        iPhone.position = transform.localPosition;
        iPhone.scale = transform.localScale;

        iPhoneTall.position = transform.localPosition;
        iPhoneTall.scale = transform.localScale;

        iPhoneX.position = transform.localPosition;
        iPhoneX.scale = transform.localScale;

        iPad.position = transform.localPosition;
        iPad.scale = transform.localScale;
    }
}
