/*
 * Plays the chosen patient clip on this object's AudioSource, but only while sound is on, with an
 * unset key counting as on.
 */
using UnityEngine;

public class PatientAudioEffectsScript : MonoBehaviour
{
	// 0 calm, 1 crying, 2 happy.
	public AudioClip[] clips;

	public void PlayClip(int index)
	{
		if (PlayerPrefs.GetInt(Const.SOUND, 1) != 0)
		{
			AudioSource source = GetComponent<AudioSource>();
			source.clip = clips[index];
			source.Play();
		}
	}
}
