using System.Collections.Generic;
using UnityEngine;

namespace AUDIO
{
    // Scene component holding the game's clips and audio sources, behind static calls.
    // Volume, ambient loop and haptics are kept in PlayerPrefs and loaded in Awake.
    public class AudioManager : MonoBehaviour
    {
        public const int maxAmbient = 3;

        private const string VolumeKey = "AudioManager.volume";
        private const string AmbientKey = "AudioManager.ambient";
        private const string HapticsKey = "AudioManager.haptics";
        private const float DefaultVolume = 0.75f;
        private const int DefaultHaptics = 2;

        public AudioClip drop;
        public AudioClip deal;
        public AudioClip flip;
        public AudioClip blocked;
        public AudioClip win;
        public AudioClip uiTap;
        public AudioClip notification;
        public List<AudioClip> stamps;
        public List<AudioClip> stackCompletes;
        [Header("ocean, creek, rainstorm")]
        public List<AudioClip> ambients;

        public AudioSource sfxSource;
        public AudioSource ambientSource;

        private static AudioManager instance;
        private static float volume = DefaultVolume;
        private static int ambient = maxAmbient;

        public static int curAmbient { get { return ambient; } }

        void Awake()
        {
            instance = this;
            volume = PlayerPrefs.GetFloat(VolumeKey, DefaultVolume);
            ambient = PlayerPrefs.GetInt(AmbientKey, maxAmbient);
            if (ambient < 0 || ambient > maxAmbient)
                ambient = maxAmbient;
            ApplyVolume();
            PlayAmbient();
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        public static void PlayDrop() { Play(instance ? instance.drop : null); Vibrate(NoodleVibrate.Weak); }
        public static void PlayDeal() { Play(instance ? instance.deal : null); Vibrate(NoodleVibrate.Weak); }
        public static void PlayFlip() { Play(instance ? instance.flip : null); Vibrate(NoodleVibrate.Weak); }
        public static void PlayBlocked() { Play(instance ? instance.blocked : null); Vibrate(NoodleVibrate.Failure); }
        public static void PlayWin() { Play(instance ? instance.win : null); Vibrate(NoodleVibrate.Success); }
        public static void PlayUITapSound() { Play(instance ? instance.uiTap : null); Vibrate(NoodleVibrate.Weak); }
        public static void PlayNotificationSound() { Play(instance ? instance.notification : null); Vibrate(NoodleVibrate.Notify); }
        public static void PlayStamp(int stamp) { Play(instance ? Pick(instance.stamps, stamp) : null); Vibrate(NoodleVibrate.Mid); }
        public static void PlayStackComplete(int stack) { Play(instance ? Pick(instance.stackCompletes, stack) : null); Vibrate(NoodleVibrate.Strong); }

        public static void SetVolume(float vol)
        {
            volume = Mathf.Clamp01(vol);
            PlayerPrefs.SetFloat(VolumeKey, volume);
            PlayerPrefs.Save();
            if (instance)
                instance.ApplyVolume();
        }

        public static void NextAmbient()
        {
            ambient = (ambient + 1) % (maxAmbient + 1);
            PlayerPrefs.SetInt(AmbientKey, ambient);
            PlayerPrefs.Save();
            if (instance)
                instance.PlayAmbient();
        }

        public static int GetHapticsAmt()
        {
            return PlayerPrefs.GetInt(HapticsKey, DefaultHaptics);
        }

        public static void SetHapticsAmt(int amount)
        {
            PlayerPrefs.SetInt(HapticsKey, amount);
            PlayerPrefs.Save();
        }

        // stamps and stack completes are numbered from 1
        private static AudioClip Pick(List<AudioClip> clips, int number)
        {
            if (clips == null || clips.Count == 0)
                return null;
            return clips[Mathf.Clamp(number - 1, 0, clips.Count - 1)];
        }

        private static void Play(AudioClip clip)
        {
            if (instance && instance.sfxSource && clip)
                instance.sfxSource.PlayOneShot(clip);
        }

        private static void Vibrate(System.Action vibration)
        {
            if (GetHapticsAmt() > 0)
                vibration();
        }

        private void ApplyVolume()
        {
            if (sfxSource)
                sfxSource.volume = volume;
            if (ambientSource)
                ambientSource.volume = volume;
        }

        private void PlayAmbient()
        {
            if (!ambientSource)
                return;
            ambientSource.Stop();
            if (ambient < maxAmbient && ambients != null && ambient < ambients.Count && ambients[ambient])
            {
                ambientSource.clip = ambients[ambient];
                ambientSource.loop = true;
                ambientSource.Play();
            }
            else
            {
                ambientSource.clip = null;
            }
        }
    }
}
