/*
 * On a level scene, Start shows only the chosen patient. Finishing the level unlocks the next one
 * for that patient and returns to level choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneStartUp : MonoBehaviour
{
	public GameObject[] patients;

	// The levels in the order of ChooseLevel's buttons.
	private string[] levelScenes = { Const.CURE_FOOT, Const.CURE_BURNED, Const.FOOT_SURGERY, Const.FOOT_ANTIPARASITE, Const.PEDICURE };

	void Start()
	{
		int patientChoosen = PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1);
		for (int i = 0; i < patients.Length; i++)
		{
			// PATIENT_CHOOSEN is 1-based, so patient 2 activates patients[1].
			patients[i].SetActive(i == patientChoosen - 1);
		}
	}

	public void OnFinishPress()
	{
		SoundManager.instance.PlayBtnSound();

		string key = Const.LEVEL_UNLOCKED + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN, 1);
		// The index plus 2 is the next level's 1-based number. For example, FOOT_SURGERY at index
		// 2 gives 4, and a scene missing from the list gives -1+2 = 1.
		int nextLevel = System.Array.IndexOf(levelScenes, SceneManager.GetActiveScene().name) + 2;
		if (nextLevel > PlayerPrefs.GetInt(key))
		{
			// The value is capped at 5, so PEDICURE's 6 stores 5, and the stored value never
			// drops.
			PlayerPrefs.SetInt(key, Mathf.Min(nextLevel, levelScenes.Length));
		}

		SceneManager.LoadScene(Const.CHOOSE_LEVEL);
	}
}
