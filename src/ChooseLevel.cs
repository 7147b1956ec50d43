/*
 * Drives the level-select screen: it unlocks level buttons from the progress saved for the chosen
 * patient, maps a pressed level number to its scene, and handles back and quit navigation. Saved
 * flags decide whether Back returns to the start scene or to patient selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChooseLevel : MonoBehaviour
{
	public GameObject quitMenu;

    [Space]
	public GameObject[] levels;

	[Space]
    public Image[] buttonsUI;

	[Space]
	public  GameObject endEffect;

	private bool clickedNextLvl;

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && !clickedNextLvl){
			OnBackPress ();
		}
	}

	void Start ()
	{
		int PatientChoosen = PlayerPrefs.GetInt (Const.PATIENT_CHOOSEN, 1);
		// The unlock count is stored per patient under LEVEL_UNLOCKED plus the patient number,
		// e.g. LevelUnlocked2; a stored 3 enables the first three buttons, and a missing key
		// enables none.
		for (int i = 0; i < PlayerPrefs.GetInt(Const.LEVEL_UNLOCKED + PatientChoosen); i++) {
			levels[i].GetComponent<Button>().interactable=true;
		}
	}

	public void OnLevelPress (string LevelPress)
	{
		// Blocks Escape and all button raycasts so nothing else fires during the 5 s wait before
		// loading; strings other than "1" to "5" start no load.
		clickedNextLvl=true;
		SoundManager.instance.PlayBtnSound ();
		for (int i = 0; i < buttonsUI.Length; i++) {
			buttonsUI [i].raycastTarget = false;
		}
		switch (LevelPress) {
		case "1":
			StartCoroutine (LevelChosen (Const.CURE_FOOT));
			break;

		case "2":
			StartCoroutine (LevelChosen (Const.CURE_BURNED));
			break;

		case "3":
			StartCoroutine (LevelChosen (Const.FOOT_SURGERY));
			break;

		case "4":
			StartCoroutine (LevelChosen (Const.FOOT_ANTIPARASITE));
			break;

		case "5":
			StartCoroutine (LevelChosen (Const.PEDICURE));
			break;
		}

	}

	public void OnBackPress ()
	{
		SoundManager.instance.PlayBtnSound ();
		// A nonzero LOADED_FROM_START means this screen was reached from the start scene, so Back
		// sets LOAD_MENU to 1 and returns there.
		if (PlayerPrefs.GetInt(Const.LOADED_FROM_START,0) != 0) {
			PlayerPrefs.SetInt(Const.LOAD_MENU,1);
			SceneManager.LoadScene(Const.START_SCENE);	
		} else {
			PlayerPrefs.SetInt(Const.LOAD_MENU,0);
			SceneManager.LoadScene(Const.CHOOSE_PATIENT);	
		}
	}

	public void OnQuitPress()
	{
		SoundManager.instance.PlayBtnSound ();
		quitMenu.SetActive (true);
	}

	public void OnYesPress()
	{
		PlayerPrefs.SetInt(Const.LOAD_MENU,0);
		SoundManager.instance.PlayBtnSound ();
		SceneManager.LoadScene (Const.START_SCENE);
	}

	public void OnNoPress()
	{
		SoundManager.instance.PlayBtnSound ();
		quitMenu.SetActive (false);
	}

	IEnumerator LevelChosen(string lvlToLoad)
	{
		// The end effect plays for 5 seconds before the level scene loads.
		endEffect.SetActive (true);
		yield return new WaitForSeconds (5f);
		SceneManager.LoadScene (lvlToLoad);
	}
}
