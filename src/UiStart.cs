/*
 * Runs the start screen. On load it sets the sound and music icons from saved preferences, starts
 * the theme music if music is on, and shows a banner ad unless a saved flag reopens the side menu.
 * Button handlers open and close overlay panels and show or hide the banner to match. Some
 * handlers write preference flags before loading another scene. The Escape key goes through
 * OnBackPress, which closes one open panel in a fixed order, or opens the exit prompt when none is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiStart : MonoBehaviour
{
	public GameObject infoMenu;
	public GameObject exitMenu,licensesMenu;
	public GameObject howToPlayMenu;
	public GameObject myMenu;

	[Space]
	public GameObject sound;
	public GameObject music;

	[Space]
	public Sprite soundSprtOn;
	public Sprite soundSprtOff;

	[Space]
	public Sprite musicSprtOn;
	public Sprite musicSprtOff;

	public Button CrossBtn;

	void Start()
	{
		// A nonzero saved flag reopens the side menu. This runs before the banner check below, so
		// the banner stays hidden when the menu starts open.
		if(PlayerPrefs.GetInt(Const.LOAD_MENU,0) != 0)
		{
			myMenu.SetActive(true);
		}

		// Missing keys default to 1, so sound and music count as on until the player first turns
		// them off.
		if(PlayerPrefs.GetInt(Const.SOUND,1)!=0)
		{
			sound.GetComponent<Image>().sprite = soundSprtOn;
		}
		else
		{
			sound.GetComponent<Image>().sprite = soundSprtOff;
		}

		if(PlayerPrefs.GetInt(Const.MUSIC,1)!=0)
		{
			music.GetComponent<Image>().sprite = musicSprtOn;

			MusicManager.instance.PlayThemeSound(0);
		}
		else
		{
			music.GetComponent<Image>().sprite = musicSprtOff;
		}


		if(myMenu.activeInHierarchy == false)
		{
			AdvertisementManager.instance.ShowAdMobBanner();
		}

		if(CrossBtn != null)
		{
			AdvertisementManager.instance.SetCrossPromoButton(CrossBtn);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackPress();
		}
	}

	public void OnInfoPress()
	{
		AdvertisementManager.instance.ShowAdMobBanner();

		SoundManager.instance.PlayBtnSound();

		infoMenu.SetActive(true);
	}

	public void OnBackPress()
	{
		SoundManager.instance.PlayBtnSound();

		// Only one panel closes per press, checked in this order. For example, with the info panel
		// and the side menu both open, the first press closes info and hides the banner, and the
		// second press closes the menu and shows the banner.
		if(infoMenu.activeInHierarchy == true)
		{
			AdvertisementManager.instance.HideAdMobBanner();
			infoMenu.SetActive(false);
		}
		else if(howToPlayMenu.activeInHierarchy == true)
		{
			AdvertisementManager.instance.HideAdMobBanner();
			howToPlayMenu.SetActive(false);
		}
		else if(licensesMenu.activeInHierarchy == true)
		{
			AdvertisementManager.instance.HideAdMobBanner();
			licensesMenu.SetActive(false);
		}
		else if(myMenu.activeInHierarchy == true)
		{
			AdvertisementManager.instance.ShowAdMobBanner();
			myMenu.SetActive(false);
		}
		else if(exitMenu.activeInHierarchy == true)
		{
			// The banner comes back only when the side menu is not open.
			if(myMenu.activeInHierarchy == false)
			{
				AdvertisementManager.instance.ShowAdMobBanner();
			}
			exitMenu.SetActive(false);
		}
		else
		{
			AdvertisementManager.instance.HideAdMobBanner();

			AdvertisementManager.instance.ShowExitInterstitial();

			exitMenu.SetActive(true);
		}
	}

	public void OnExitPress()
	{
		AdvertisementManager.instance.HideAdMobBanner();
		AdvertisementManager.instance.ShowExitInterstitial();

		SoundManager.instance.PlayBtnSound();

		exitMenu.SetActive(true);
	}

	public void OnYesPress()
	{
		SoundManager.instance.PlayBtnSound();

		Application.Quit();
	}

	public void OnNoPress()
	{
		if(myMenu.activeInHierarchy == false)
		{
			AdvertisementManager.instance.ShowAdMobBanner();
		}

		SoundManager.instance.PlayBtnSound();
		
		exitMenu.SetActive(false);
	}

	public void OnPlayPress()
	{
		AdvertisementManager.instance.HideAdMobBanner();

		PlayerPrefs.SetInt(Const.BACKYES,0);

		SoundManager.instance.PlayBtnSound();

		// This handler writes 0 and OnChooseLevel writes 1, so the loaded scene can tell which
		// button led to it.
		PlayerPrefs.SetInt(Const.LOADED_FROM_START,0);

		SceneManager.LoadScene(Const.CHOOSE_PATIENT);
	}

	public void OnGalleryPress()
	{
		AdvertisementManager.instance.HideAdMobBanner();

		SoundManager.instance.PlayBtnSound();

		SceneManager.LoadScene(Const.GALLERY);
	}

	public void OnLicensesPress()
	{
		AdvertisementManager.instance.ShowAdMobBanner();

		SoundManager.instance.PlayBtnSound();

		licensesMenu.SetActive(true);
	}

	public void OnChooseLevel()
	{	
		PlayerPrefs.SetInt(Const.BACKYES,0);

		SoundManager.instance.PlayBtnSound();

		PlayerPrefs.SetInt(Const.LOADED_FROM_START,1);

		SceneManager.LoadScene(Const.CHOOSE_LEVEL);
	}


	public void OnHowToPlayPress()
	{	
		AdvertisementManager.instance.ShowAdMobBanner();

		howToPlayMenu.SetActive(true);
	}



	/// <summary>
	/// Each call flips the saved flag and the icon together.
	/// </summary>
	public void OnSoundPress()
	{
		if(PlayerPrefs.GetInt(Const.SOUND,1)!=0)
		{
			// The click plays while the saved flag is still on. The branch that turns sound back
			// on plays no click.
			SoundManager.instance.PlayBtnSound();
			PlayerPrefs.SetInt(Const.SOUND,0);
			sound.GetComponent<Image>().sprite = soundSprtOff;
		}
		else
		{
			PlayerPrefs.SetInt(Const.SOUND,1);
			sound.GetComponent<Image>().sprite = soundSprtOn;
		}
	}

	/// <summary>
	/// Opening the menu hides the banner, and closing it shows the banner again.
	/// </summary>
	public void OnMenuPress()
	{
		SoundManager.instance.PlayBtnSound();

		if(myMenu.activeInHierarchy == true)
		{
			AdvertisementManager.instance.ShowAdMobBanner();
			myMenu.SetActive(false);
		}
		else
		{
			AdvertisementManager.instance.HideAdMobBanner();
			myMenu.SetActive(true);
		}
	}

	public void OnPrivacyPolicyPress()
	{
		Application.OpenURL("https://games.example/privacy-policy/");
	}

	public void OnMusicPress()
	{
		if(PlayerPrefs.GetInt(Const.MUSIC,1)!=0)
		{
			PlayerPrefs.SetInt(Const.MUSIC,0);
			
			MusicManager.instance.PauseSound();
			
			music.GetComponent<Image>().sprite = musicSprtOff;
			
			SoundManager.instance.PlayBtnSound();
		}
		else
		{
			PlayerPrefs.SetInt(Const.MUSIC,1);
			
			music.GetComponent<Image>().sprite = musicSprtOn;

			// The theme index is the saved patient choice minus one. A saved 3 gives theme 2. The
			// default of 1 gives theme 0, the same theme that Start plays.
			MusicManager.instance.PlayThemeSound(PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN,1)-1);

			SoundManager.instance.PlayBtnSound();
		}
	}
}
