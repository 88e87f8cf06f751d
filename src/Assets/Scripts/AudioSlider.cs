/*
 * Maps a 0 to 1 slider value through RemapClamped onto minLevel to maxLevel, except that exactly 0
 * sets volume 0 directly; it can also play a tap sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSlider : MonoBehaviour
{
    public float maxLevel;
    public float minLevel;

    public void setSFXLevel(float vol, bool playSound = true)
    {
        if (vol == 0)
        {
            AUDIO.AudioManager.SetVolume(0);
        }
        else
        {
            AUDIO.AudioManager.SetVolume(vol.RemapClamped(0, 1, minLevel, maxLevel));
        }


        if (playSound)
        {
            AUDIO.AudioManager.PlayUITapSound();
        }
    }
}
