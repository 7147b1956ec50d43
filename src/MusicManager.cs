/*
 * A single theme player survives scene loads, and any later copy destroys itself in Awake.
 * PlayThemeSound starts a looping theme only when music is on.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public static MusicManager instance;

	public AudioSource themeSource;

	[Space]
	public AudioClip[] themes;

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

	public void PlayThemeSound(int index)
	{
		// An unset MUSIC key counts as on. Asking for the theme that is already playing does
		// nothing, so it never restarts.
		if (PlayerPrefs.GetInt(Const.MUSIC, 1) == 0 || (themeSource.isPlaying && themeSource.clip == themes[index]))
		{
			return;
		}
		themeSource.clip = themes[index];
		themeSource.loop = true;
		themeSource.Play();
	}

	public void PauseSound()
	{
		themeSource.Pause();
	}
}
