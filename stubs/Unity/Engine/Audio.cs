// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip (silent; a clip plays for its length in game time).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		// Host: a silent clip of lengthSamples / frequency seconds.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1;
		[System.NonSerialized] float _end = -1;

		public bool isPlaying { get { return Time.time < _end; } }

		public void Play()
		{
			_end = clip == null ? -1 : Time.time + clip.length;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip != null) _end = Mathf.Max(_end, Time.time + clip.length);
		}

		public void Stop()
		{
			_end = -1;
		}

		internal override void OnRun(bool on)
		{
			if (!on) Stop();
		}
	}
}
