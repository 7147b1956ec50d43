/*
 * Runs the patient-selection screen: it shows the AdMob banner while open and hides it when
 * leaving. On a pick it saves the patient number, runs the second interstitial waterfall and loads
 * the next scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChoosePatient : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
		//UzmiReklamu
		AdvertisementManager.instance.ShowAdMobBanner ();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPress();
        }
    }

    public void OnPatientPress(int Patient)
    {
		AdvertisementManager.instance.HideAdMobBanner ();
		AdvertisementManager.instance.ShowChoosePatientInterstitial ();
        SoundManager.instance.PlayBtnSound();
        PlayerPrefs.SetInt(Const.PATIENT_CHOOSEN, Patient);
        // Relies on the level-select scene coming right after this one in build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void OnBackPress()
    {
		PlayerPrefs.SetInt(Const.LOAD_MENU, 0);
		AdvertisementManager.instance.HideAdMobBanner ();
        SoundManager.instance.PlayBtnSound();
        SceneManager.LoadScene(Const.START_SCENE);
    }
}
