/*
 * Drives a sliding panel that hosts a web page. On start it copies the page and its asset files
 * from StreamingAssets into persistent storage, and toggle slides the panel in or out over a
 * fading dark background. While the panel is shown, every other TWButton and its collider are
 * switched off, and a back-stack entry is pushed so the back key closes the panel again. Both
 * animating and NoodleBackHandler.backEnabled stay off until the slide tween completes, so a
 * second toggle or back press during the slide is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NoodleMoreGamesView : MonoBehaviour
{

    public Camera cam;
    public SpriteRenderer fadeBG;

    int margin;

    bool showing, animating;

    public TWButton button;

    // Use this for initialization
    IEnumerator Start()
    {
        // copy assets needed for web view
        string[] dirs = new string[]
        {
                "assets",
                "assets/css",
                "assets/img",
                "assets/js",
                "assets/js/min",
                "assets/scss"
        };

        // Folders are created first so File.WriteAllBytes below has a directory to write into;
        // CreateDirectory does nothing for folders that already exist.
        for (int i = 0; i < dirs.Length; i++)
        {
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, dirs[i]));
        }

        string url = "index.html";

        string[] urls = new string[]
        {
                "assets/css/style.css",
                "assets/img/zalmevel_logo.png",
                "assets/img/milera2.jpg",
                "assets/js/plugins.js",
                "assets/js/retina.js",
                "assets/js/script.js",
                "assets/js/min/jquery-3.1.1.min.js",
                "assets/js/min/plugins.min.js",
                "assets/js/min/retina.min.js",
                "assets/js/min/script.min.js",
                "assets/scss/style.scss",
                "index.html"
        };
        for (int i = 0; i < urls.Length; i++)
        {
            string src = Path.Combine(Application.streamingAssetsPath, urls[i]);
            if (!src.Contains("://"))
            {
                src = "file://" + src;
            }
            string dst = Path.Combine(Application.persistentDataPath, urls[i]);
            Debug.Log("url saving: " + dst);
            byte[] result = null;

            WWW www = new WWW(src);
            // Files are fetched one after another, and a file whose request reports an error is
            // skipped rather than written.
            yield return www;
            Debug.Log("url saving2: " + dst);
            result = www.bytes;
            if (string.IsNullOrEmpty(www.error))
            {
                File.WriteAllBytes(dst, result);
            }
            www.Dispose();
        }
    }

    public void toggle()
    {
        if (animating)
        {
            return;
        }

        Debug.Log("toggle");
        animating = true;
        if (!showing)
        {
            // Disabling every other button's component and collider keeps input away from the menu
            // behind the panel, while the panel's own button stays active so it can close the
            // panel.
            foreach (TWButton twb in GameObject.FindObjectsOfType<TWButton>())
            {
                if (twb != button)
                {
                    twb.enabled = false;
                    if (twb.collider != null)
                    {
                        twb.collider.enabled = false;
                    }
                }
            }

            NoodleBackHandler.instance.backEnabled = false;
            // The pushed callback calls toggle again, which runs the closing branch that pops this
            // same entry.
            NoodleBackHandler.instance.PushToBackStack(() =>
            {
                toggle();
            });

            showing = true;
            fadeBG.gameObject.SetActive(true);
            fadeBG.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            // Cancelling earlier tweens on the same object keeps an unfinished fade or slide from
            // fighting the new one; alpha then rises from 0 to 0.8 over 0.5 seconds.
            LeanTween.cancel(fadeBG.gameObject);
            LeanTween.value(fadeBG.gameObject, fadeBG.color, new Color(0.0f, 0.0f, 0.0f, 0.8f), 0.5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color val) =>
            {
                fadeBG.color = val;
            });
            LeanTween.cancel(this.gameObject);
            LeanTween.moveLocalY(this.gameObject, -5.47f, 0.7f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
            {
                NoodleBackHandler.instance.backEnabled = true;
                animating = false;
            });
        }
        else
        {
            foreach (TWButton twb in GameObject.FindObjectsOfType<TWButton>())
            {
                if (twb != button)
                {
                    twb.enabled = true;
                    if (twb.collider != null)
                    {
                        twb.collider.enabled = true;
                    }
                }
            }
            // Back stays off until the slide-out completes, and the panel's entry is removed from
            // the stack right away.
            NoodleBackHandler.instance.backEnabled = false;
            NoodleBackHandler.instance.PopStack();

            showing = false;
            LeanTween.cancel(fadeBG.gameObject);
            LeanTween.value(fadeBG.gameObject, fadeBG.color, new Color(0.0f, 0.0f, 0.0f, 0.0f), 0.8f).setEase(LeanTweenType.easeInCubic).setOnUpdate((Color val) =>
            {
                fadeBG.color = val;
            }).setOnComplete(() =>
            {
                // The background is deactivated only after it has fully faded out.
                fadeBG.gameObject.SetActive(false);
            });
            LeanTween.cancel(this.gameObject);
            // The resting Y includes the moreGamesY offset from iPhoneXAdjust.
            LeanTween.moveLocalY(this.gameObject, 6.54f + iPhoneXAdjust.moreGamesY, 0.7f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
            {
                hide();
                NoodleBackHandler.instance.backEnabled = true;
                animating = false;
            });
        }
    }

    void hide()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
