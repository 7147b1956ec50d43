/*
 * A persistent sound player with two sources. effectsSource plays overlapping one-shots, and
 * loopSource holds one sound, either looped or played once. Every play is skipped while SOUND is
 * 0.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	[Space]
	public AudioSource effectsSource;
	public AudioSource loopSource;

	[Space]
	public AudioClip[] clips;

	public bool canPlaySound
	{
		// canPlaySound is false only while a looped sound runs, so a sound played once on
		// loopSource does not block it.
		get { return !(loopSource.loop && loopSource.isPlaying); }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	bool SoundOn()
	{
		return PlayerPrefs.GetInt(Const.SOUND, 1) != 0;
	}

	public void PlayBtnSound()
	{
		PlayOneShot(0);
	}

	public void PlayOneShot(int index)
	{
		if (SoundOn())
		{
			effectsSource.PlayOneShot(clips[index]);
		}
	}

	public void PlayLoopingSound(int index)
	{
		if (!SoundOn() || (loopSource.loop && loopSource.isPlaying && loopSource.clip == clips[index]))
		{
			return;
		}
		loopSource.clip = clips[index];
		loopSource.loop = true;
		loopSource.Play();
	}

	public void PlaySoundOnce(int index)
	{
		// PlaySoundOnce never interrupts whatever loopSource is already playing.
		if (!SoundOn() || loopSource.isPlaying)
		{
			return;
		}
		loopSource.clip = clips[index];
		loopSource.loop = false;
		loopSource.Play();
	}

	public void StopSound()
	{
		loopSource.Stop();
		loopSource.loop = false;
	}
}
