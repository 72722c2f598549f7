/*
 * Keeps one persistent instance, and any later copy destroys its own GameObject. It plays looping
 * music and delayed voice clips on two audio sources. Each source is gated by an on/off flag
 * stored in PlayerPrefs, which reads as on while unset. A switch writes the inverted flag at once,
 * then starts or stops the matching source.
 */
using UnityEngine;

/// <summary>
/// Music and the hostess's voice, each switched on or off and kept in PlayerPrefs.
/// </summary>
public class SoundsManager : MonoBehaviour
{
	public static SoundsManager manager;

	public AudioSource musicSource;
	public AudioSource voiceSource;
	public AudioClip music;

	void Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}

	public bool isSoundON
	{
		get { return PlayerPrefs.GetInt("SOUND_ON", 1) == 1; }
		set { PlayerPrefs.SetInt("SOUND_ON", value ? 1 : 0); }
	}

	public bool isVoiceON
	{
		get { return PlayerPrefs.GetInt("VOICE_ON", 1) == 1; }
		set { PlayerPrefs.SetInt("VOICE_ON", value ? 1 : 0); }
	}

	public void PlayMusic()
	{
		// The isPlaying check keeps a repeated call from restarting the music from its beginning.
		if (isSoundON && !musicSource.isPlaying)
		{
			musicSource.clip = music;
			musicSource.loop = true;
			musicSource.Play();
		}
	}

	public void SwitchSound()
	{
		isSoundON = !isSoundON;
		if (isSoundON)
			PlayMusic();
		else
			musicSource.Stop();
	}

	public void SwitchVoice()
	{
		isVoiceON = !isVoiceON;
		if (!isVoiceON)
			StopVoice();
	}

	public void PlayVoice(AudioClip clip, float delay)
	{
		if (isVoiceON)
		{
			voiceSource.clip = clip;
			voiceSource.PlayDelayed(delay);
		}
	}

	public void StopVoice()
	{
		voiceSource.Stop();
	}
}
