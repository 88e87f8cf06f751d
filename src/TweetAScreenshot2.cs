/*
 * Captures the screen into a PNG in the temporary cache. takeScreenshot stores the share text and
 * starts a coroutine that reads the finished frame and writes it to disk. Separately, setting
 * _capture makes the camera callbacks hide the listed renderers and objects before culling, read
 * the pixels after rendering and then show them again.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class TweetAScreenshot2 : MonoBehaviour
{
    public Renderer[]   hideOnScreenshot;
    public GameObject[] hideOnScreenshotGO;

    public bool _capture        = false;
    private bool readyToCapture = false;

    public string shareText;

    public void takeScreenshot(string txt)
    {
        shareText = txt;
        StartCoroutine(TakeSSAndShare());
    }

    /// <summary>
    /// OnPreCull and OnPostRender are camera callbacks, so they run only when this component sits
    /// on a Camera.
    /// </summary>
    private void OnPreCull()
    {
        if (_capture)
        {
            foreach (Renderer r in hideOnScreenshot)
                r.enabled = false;
            foreach (GameObject gO in hideOnScreenshotGO)
                gO.SetActive(false);
            // OnPostRender reads pixels only after this hiding pass has run.
            readyToCapture = true;
        }
    }

    private void OnPostRender()
    {
        if (_capture && readyToCapture)
        {
            Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            ss.Apply();
            _capture = false;
            foreach (Renderer r in hideOnScreenshot)
                r.enabled = true;
            foreach (GameObject gO in hideOnScreenshotGO)
                gO.SetActive(true);
        }
    }

    /// <summary>
    /// Examples: 112 gives th through the 11 to 13 check; 23 gives lastChar 23 - 20 = 3, so rd; 101
    /// ends in 1, so st.
    /// </summary>
    private string getEndingForNumber(int number)
    {
        if (number % 100 == 11 || number % 100 == 12 || number % 100 == 13)
            return "th";
        int lastChar = number >= 10 ? (number - (Mathf.FloorToInt(number / 10.0f) * 10)) : number;
        if (lastChar == 1)     // 1st
            return "st";
        else if (lastChar == 2)     // 2nd
            return "nd";
        else if (lastChar == 3)     // 3rd
            return "rd";
        return "th";
    }

    private IEnumerator TakeSSAndShare()
    {
        // Waiting for the end of the frame lets ReadPixels read the completed frame.
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        // The file name is fixed, so each capture overwrites the previous one.
        string filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);
    }
}
