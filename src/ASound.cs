/*
 * Plays sound effects and background music through two AudioSources. Its static methods all go
 * through the instance stored in Current during Awake, so none of them work before some ASound has
 * woken. Music runs as a playlist: PlayMusic records when the current track ends, and Update
 * starts the next one a second later while music is meant to be playing. StopMusic instead lets
 * Update stop the source once the given delay has passed.
 */
using UnityEngine;

public class ASound : MonoBehaviour 
{
	public static ASound Current;

	public AudioSource MusicSource;
	public AudioSource EffectSource;

	public AudioClip[] Musics;
	public float MusicVolume;

	public SoundItem[] Effects;
	public SoundPack Sounds;

	float _nextMusic = 0;
	int _currentMusic = 0;

	float _volumeMusicStartTime = 0;
	float _volumeMusicDuration = 0;
	bool _volumePlay = false;
    float _volumeMusicStopTime = 0;

	public void Awake()
	{
		Current = this;
	}

	public void Start()
	{
		PlayDefaultMusic();
	}

	/// <summary>
	/// Searches Effects linearly and plays the first clip whose Name matches, returning its length
	/// in seconds so callers can wait for it; a scale of zero or less plays nothing and returns 0.
	/// </summary>
	public static float PlayEffect(string name, float scale = 1)
	{
        if (scale <= 0)
            return 0;

        foreach (SoundItem effect in Current.Effects)
        {
            if (effect.Name == name)
            {
                Current.EffectSource.PlayOneShot(effect.Clip, scale.Between(0.01f, 1));
                return effect.Clip.length;
            }
        }
			
		Debug.LogWarning("Effect not found");
        return 0;
	}

    public static float Play(string name)
    {
        return PlayEffect(name);
    }

	public static void PlayClip(AudioClip clip)
	{
		Current.EffectSource.PlayOneShot(clip);	
	}

	public static bool IsPlaying()
	{
		return Current.EffectSource.isPlaying;
	}

    public static void Stop()
    {
        Current.EffectSource.Stop();
    }

	public static void PlayDefaultMusic()
	{
		PlayMusic(Random.Range(0, Current.Musics.Length),3);
	}

	public static void PlayNextMusic()
	{
		int nextMusic = Current._currentMusic + 1;
		if(nextMusic >= Current.Musics.Length)
			nextMusic = 0;

		PlayMusic(nextMusic,3);
	}

	/// <summary>
	/// Stopping comes first, so an out-of-range index silences the music and leaves the playlist
	/// state unchanged.
	/// </summary>
	public static void PlayMusic(int index,float duration = 0)
	{
		Current.MusicSource.Stop();

		if(index < 0 || index >= Current.Musics.Length)
			return;

		Current.MusicSource.clip = Current.Musics[index];
		Current.MusicSource.Play();

		Current._volumePlay = true;
		Current._volumeMusicStartTime = Time.time;
		Current._volumeMusicDuration = duration;

        Current._volumeMusicStopTime = Time.time + Current.Musics[index].length - duration;

		Current._currentMusic = index;
        // The next track is due one second after this one ends; a 120-second clip started at time
        // 10 advances at 131.
        Current._nextMusic = Time.time + Current.Musics[index].length + 1;
	}

	public static void StopMusic(float duration = 0)
	{
		Current._volumeMusicStartTime = Time.time;
		Current._volumeMusicDuration = duration;
		Current._volumePlay = false;
	}

	public void Update()
	{
		// After StopMusic the music ends once its fade time has passed.
		if (!_volumePlay && MusicSource.isPlaying && Time.time >= _volumeMusicStartTime + _volumeMusicDuration)
			MusicSource.Stop();

		if (_volumePlay && Time.time >= _nextMusic)
			PlayNextMusic();
	}
}

[System.Serializable]
public class SoundItem
{
	public string Name;
	public AudioClip Clip;
}
