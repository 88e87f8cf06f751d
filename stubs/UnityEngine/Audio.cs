// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource keep their state; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
	}

	public class AudioSource : Behaviour
	{
		float startedAt = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		// How many times Play and PlayOneShot were called, and the last clip given to PlayOneShot.
		public int playCount { get; private set; }
		public AudioClip lastOneShot { get; private set; }

		// Playing until the clip's length has passed in game time (a clip without length ends at once), or for ever when looping.
		public bool isPlaying => startedAt >= 0f && (loop || clip != null && Time.time - startedAt < clip.length);

		public void Play() { startedAt = Time.time; playCount++; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; playCount++; }
		public void Stop() { startedAt = -1f; }
	}
}
