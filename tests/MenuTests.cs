/*
 * xUnit tests that build the menu and game scenes in the stub Host and check how the game's
 * scripts react to button presses, the Escape key and the passing of frames and game time. Each
 * scene is made by Host.Start with a setup callback that creates objects and fills the scripts'
 * fields. The test then advances with Host.Frame, Frames or Run and checks the active scene,
 * PlayerPrefs values, active panels, the sounds in Host.played and the alpha of the ad manager's
 * fade image. StartMenu and Ads keep what they build in the static fields ui and ads, which Banner
 * and Fade read, so those helpers refer to the scene built last.
 */
using System.IO;
using System.Linq;
using com.CrossPromotionUnity.ads.initialisation;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Replaced on every StartMenu call; ads is also replaced by each Ads call, including the one
	/// in PatientScene.
	/// </summary>
	static UiStart ui;
	static AdvertisementManager ads;

	/// <summary>
	/// The IDs default to non-empty placeholders; the interstitial and cross-promotion tests pass
	/// an empty string to leave AdMob or Heyzap without an ad. The fade image and loading text are
	/// made with the manager's object passed to Scene.Make.
	/// </summary>
	static AdvertisementManager Ads(string admob = "admob", string facebook = "facebook", string heyzap = "heyzap", string crossFolder = "")
	{
		var go = new GameObject("AdvertisementManager");
		ads = go.AddComponent<AdvertisementManager>();
		ads.imageFade = Scene.Make("Fade", go).AddComponent<Image>();
		ads.textLoading = Scene.Make("Loading", go).AddComponent<Text>();
		ads.AdMobBannerID = admob;
		ads.AdMobInterstitialID_1 = ads.AdMobInterstitialID_2 = admob;
		ads.FacebookInterstitialID_1 = ads.FacebookInterstitialID_2 = facebook;
		ads.heyzapPublisherID = heyzap;
		ads.dropboxURL = crossFolder;
		return ads;
	}

	static void StartMenu(int sound = 1, string admob = "admob", string heyzap = "heyzap", string crossFolder = "")
	{
		Host.Start(Const.START_SCENE, () =>
		{
			// The sound setting is written in the setup callback, ahead of any frame, so the menu
			// already shows it after the two frames below; sound: 0 is how the first test starts
			// with sound off.
			PlayerPrefs.SetInt(Const.SOUND, sound);
			Ads(admob, "facebook", heyzap, crossFolder);
			Scene.Managers();
			GameObject canvas = Scene.Make("Canvas");
			ui = canvas.AddComponent<UiStart>();
			ui.infoMenu = Scene.Make("Info", canvas, active: false);
			ui.exitMenu = Scene.Make("Exit", canvas, active: false);
			ui.licensesMenu = Scene.Make("Licenses", canvas, active: false);
			ui.howToPlayMenu = Scene.Make("HowToPlay", canvas, active: false);
			ui.myMenu = Scene.Make("Menu", canvas, active: false);
			ui.sound = Scene.Button("Sound").gameObject;
			ui.music = Scene.Button("Music").gameObject;
			// The first four sprites go, in order, to sound on, sound off, music on and music off;
			// the first test tells the buttons' states apart by comparing these references.
			Sprite[] sprites = Scene.Blanks("sprite").Append(Scene.Blank("sprite3")).ToArray();
			(ui.soundSprtOn, ui.soundSprtOff, ui.musicSprtOn, ui.musicSprtOff) = (sprites[0], sprites[1], sprites[2], sprites[3]);
			ui.CrossBtn = Scene.Button("Cross");
		});
		Host.Frames(2);
	}

	/// <summary>
	/// Reads the manager's adMob_Banner field through Scene.Field and asks the BannerView whether
	/// it is shown.
	/// </summary>
	static bool Banner() { return Scene.Field<BannerView>(ads, "adMob_Banner").IsShown; }
	/// <summary>
	/// The stub CanvasRenderer moves this alpha toward the target of the last CrossFadeAlpha as
	/// game time passes, so tests read it once right after a call and again after Host.Run.
	/// </summary>
	static float Fade() { return ads.imageFade.canvasRenderer.GetAlpha(); }
	static Sprite Sprite(GameObject button) { return button.GetComponent<Image>().sprite; }

	[Fact]
	public void StartMenuShowsAndKeepsTheSettings()
	{
		StartMenu(sound: 0);
		Assert.True(Sprite(ui.sound) == ui.soundSprtOff && Sprite(ui.music) == ui.musicSprtOn);
		Assert.Equal(new[] { "theme0" }, Host.played);

		// Two presses bring SOUND back to 0 but add only one sound0 to Host.played, so just one of
		// the two presses plays its sound.
		ui.OnSoundPress();
		ui.OnSoundPress();
		Assert.Equal(0, PlayerPrefs.GetInt(Const.SOUND));
		Assert.Equal(new[] { "theme0", "sound0" }, Host.played);
		// Turning music off stops the theme source and swaps the music sprite; the second press
		// restarts it and stores MUSIC as 1.
		ui.OnMusicPress();
		Assert.False(Scene.music.themeSource.isPlaying || Sprite(ui.music) == ui.musicSprtOn);
		ui.OnMusicPress();
		Assert.True(Scene.music.themeSource.isPlaying && PlayerPrefs.GetInt(Const.MUSIC) == 1);
	}

	[Fact]
	public void EscapeClosesThePanelsInOrderThenAsksToExit()
	{
		StartMenu();
		Assert.True(Banner());
		ui.OnInfoPress();
		ui.OnLicensesPress();
		ui.OnHowToPlayPress();
		// With info, licenses and how-to-play all opened, one Escape closes only info; each back
		// press then closes the panel opened last, how-to-play before licenses.
		Host.Key(KeyCode.Escape);
		Assert.False(ui.infoMenu.activeSelf);
		Assert.True(ui.howToPlayMenu.activeSelf);
		ui.OnBackPress();
		Assert.False(ui.howToPlayMenu.activeSelf);
		Assert.True(ui.licensesMenu.activeSelf);
		ui.OnBackPress();
		Assert.False(ui.licensesMenu.activeSelf);
		// The banner is hidden once licenses closes and is back after the Menu panel is closed by
		// Escape.
		Assert.False(Banner());

		ui.OnMenuPress();
		Assert.True(ui.myMenu.activeSelf);
		Host.Key(KeyCode.Escape);
		Assert.False(ui.myMenu.activeSelf);
		Assert.True(Banner());

		// With no panel open, Escape opens the exit panel, hides the banner and fades to 0.9; No
		// closes it and brings the banner back, and Yes sets Host.quit through the
		// Application.Quit stub.
		Host.Key(KeyCode.Escape);
		Assert.True(ui.exitMenu.activeSelf);
		Assert.False(Banner());
		Assert.Equal(0.9f, Fade());
		ui.OnNoPress();
		Assert.False(ui.exitMenu.activeSelf);
		Assert.True(Banner());
		ui.OnExitPress();
		ui.OnYesPress();
		Assert.True(Host.quit);
	}

	[Fact]
	public void StartMenuNavigates()
	{
		StartMenu();
		ui.OnPlayPress();
		// Each press is followed by one frame, because the scene named in LoadScene is only loaded
		// then.
		Host.Frame();
		Assert.Equal(Const.CHOOSE_PATIENT, SceneManager.GetActiveScene().name);
		// The default 9 makes this check fail if the key was never written, so it proves
		// OnPlayPress stored 0.
		Assert.Equal(0, PlayerPrefs.GetInt(Const.LOADED_FROM_START, 9));

		StartMenu();
		ui.OnChooseLevel();
		Host.Frame();
		Assert.Equal(Const.CHOOSE_LEVEL, SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt(Const.LOADED_FROM_START));

		StartMenu();
		ui.OnGalleryPress();
		ui.OnPrivacyPolicyPress();
		Host.Frame();
		Assert.Equal(Const.GALLERY, SceneManager.GetActiveScene().name);
		Assert.Equal("https://games.example/privacy-policy/", Host.openedURL);
	}

	/// <summary>
	/// Builds the patient-choice scene with its own ad manager, so Banner and Fade read that
	/// manager.
	/// </summary>
	static ChoosePatient PatientScene()
	{
		ChoosePatient choose = null;
		Host.Start(Const.CHOOSE_PATIENT, () =>
		{
			Ads();
			Scene.Managers();
			choose = Scene.Make("ChoosePatient").AddComponent<ChoosePatient>();
		});
		Host.Frames(2);
		return choose;
	}

	[Fact]
	public void PickingAPatientStoresItAndLoadsTheLevelList()
	{
		ChoosePatient choose = PatientScene();
		Assert.True(Banner());
		// Choosing patient 2 stores 2, loads the level list after one frame and hides the banner;
		// the fade is back at 0 within 2.5 seconds.
		choose.OnPatientPress(2);
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN));
		Assert.Equal(Const.CHOOSE_LEVEL, SceneManager.GetActiveScene().name);
		Assert.False(Banner());
		Host.Run(2.5f);
		Assert.Equal(0, Fade());

		choose = PatientScene();
		// LOAD_MENU, set to 1 here, is cleared to 0 when Escape leads back to the start scene.
		PlayerPrefs.SetInt(Const.LOAD_MENU, 1);
		Host.Key(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(Const.START_SCENE, SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt(Const.LOAD_MENU));
	}

	/// <summary>
	/// Stores patient 2 with the given unlocked count and from-start flag, and gives the script
	/// five level buttons of which only the first starts interactable; after one frame the buttons
	/// follow the stored count.
	/// </summary>
	static ChooseLevel LevelScene(int unlocked, int fromStart)
	{
		ChooseLevel choose = null;
		Host.Start(Const.CHOOSE_LEVEL, () =>
		{
			PlayerPrefs.SetInt(Const.PATIENT_CHOOSEN, 2);
			PlayerPrefs.SetInt(Const.LEVEL_UNLOCKED + 2, unlocked);
			PlayerPrefs.SetInt(Const.LOADED_FROM_START, fromStart);
			Scene.Managers();
			choose = Scene.Make("ChooseLevel").AddComponent<ChooseLevel>();
			choose.quitMenu = Scene.Make("Quit", active: false);
			choose.levels = new GameObject[5];
			choose.buttonsUI = new Image[5];
			for (int i = 0; i < 5; i++)
			{
				Button button = Scene.Button("Level" + (i + 1));
				button.interactable = i == 0;
				choose.levels[i] = button.gameObject;
				choose.buttonsUI[i] = button.image;
			}
			choose.endEffect = Scene.Make("EndEffect", active: false);
			choose.endEffect.AddComponent<EndEffectScript>();
		});
		Host.Frame();
		return choose;
	}

	[Fact]
	public void PickingALevelOpensItFiveSecondsLater()
	{
		ChooseLevel choose = LevelScene(3, 0);
		// With 3 unlocked, the first three buttons end up interactable, two more than were set up.
		Assert.Equal(new[] { true, true, true, false, false }, System.Array.ConvertAll(choose.levels, l => l.GetComponent<Button>().interactable));
		// Level 4 opens even though only three are unlocked. The press turns off raycastTarget on
		// the first button, and Escape during the wait does not stop the load, which comes between
		// 4.9 and 5.1 seconds.
		choose.OnLevelPress("4");
		Assert.False(choose.buttonsUI[0].raycastTarget);
		Host.Key(KeyCode.Escape);
		Host.Run(4.9f);
		Assert.Equal(Const.CHOOSE_LEVEL, SceneManager.GetActiveScene().name);
		Host.Run(0.2f);
		Assert.Equal(Const.FOOT_ANTIPARASITE, SceneManager.GetActiveScene().name);
		// The end effect outlives the scene load and compares equal to null only after a frame
		// follows DestroyMe.
		Assert.True(choose.endEffect != null);
		choose.endEffect.GetComponent<EndEffectScript>().DestroyMe();
		Host.Frame();
		Assert.True(choose.endEffect == null);
	}

	[Fact]
	public void LevelListGoesBackWhereItCameFrom()
	{
		// Coming from the start scene (flag 1), Back returns there with LOAD_MENU 1; with flag 0
		// it returns to patient choice.
		ChooseLevel choose = LevelScene(0, 1);
		choose.OnBackPress();
		Host.Frame();
		Assert.Equal(Const.START_SCENE, SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt(Const.LOAD_MENU));

		LevelScene(0, 0).OnBackPress();
		Host.Frame();
		Assert.Equal(Const.CHOOSE_PATIENT, SceneManager.GetActiveScene().name);

		choose = LevelScene(0, 1);
		// No only closes the quit panel. Yes goes to the start scene and writes LOAD_MENU as 0,
		// which the default 9 tells apart from an absent key.
		choose.OnQuitPress();
		choose.OnNoPress();
		Assert.False(choose.quitMenu.activeSelf);
		choose.OnQuitPress();
		choose.OnYesPress();
		Host.Frame();
		Assert.Equal(Const.START_SCENE, SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt(Const.LOAD_MENU, 9));
	}

	[Fact]
	public void FinishingALevelOpensTheNextOneButNeverPastTheLast()
	{
		// Each case gives the level scene, the unlocked count before finishing and the count
		// expected after. Finishing CURE_BURNED with 0 unlocked gives 3, while 4 after CURE_FOOT
		// and 5 after PEDICURE stay unchanged.
		foreach (var (scene, before, after) in new[] { (Const.CURE_BURNED, 0, 3), (Const.CURE_FOOT, 4, 4), (Const.PEDICURE, 5, 5) })
		{
			Host.Start(scene, () =>
			{
				PlayerPrefs.SetInt(Const.PATIENT_CHOOSEN, 3);
				PlayerPrefs.SetInt(Const.LEVEL_UNLOCKED + 3, before);
				Scene.Managers();
			});
			Host.Frame();
			// PATIENT_CHOOSEN 3 leaves only the third patient object active.
			Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(Scene.patients, p => p.activeSelf));
			Camera.main.GetComponent<SceneStartUp>().OnFinishPress();
			Host.Frame();
			Assert.Equal(after, PlayerPrefs.GetInt(Const.LEVEL_UNLOCKED + 3));
			Assert.Equal(Const.CHOOSE_LEVEL, SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void SoundsFollowTheSoundSetting()
	{
		Host.Start(Const.CURE_FOOT, Scene.Managers);
		SoundManager sound = Scene.sound;
		// A second SoundManager made in the first scene is gone after the next load, while
		// SoundManager.instance stays the first one.
		SoundManager second = new GameObject("SoundManager").AddComponent<SoundManager>();
		SceneManager.LoadScene(Const.CURE_BURNED);
		Host.Frame();
		Assert.True(second == null && SoundManager.instance == sound && sound != null);
		// A looping sound clears canPlaySound. While it is clear, PlaySoundOnce and a second loop
		// add nothing to Host.played, but PlayOneShot still plays.
		sound.PlayLoopingSound(3);
		Assert.False(sound.canPlaySound);
		sound.PlaySoundOnce(9);
		sound.PlayLoopingSound(3);
		sound.PlayOneShot(5);
		Assert.Equal(new[] { "sound3", "sound5" }, Host.played);
		sound.StopSound();
		Assert.True(sound.canPlaySound);
		// Two quick PlaySoundOnce calls give one sound9; after 1.1 seconds the next call plays
		// again.
		sound.PlaySoundOnce(9);
		sound.PlaySoundOnce(9);
		Host.Run(1.1f);
		sound.PlaySoundOnce(9);
		Assert.Equal(new[] { "sound3", "sound5", "sound9", "sound9" }, Host.played);

		Host.Start(Const.CURE_FOOT, Scene.Managers);
		// With SOUND and MUSIC at 0 nothing plays. The patient clip plays once SOUND is 1 again,
		// so it reads the setting when called.
		PlayerPrefs.SetInt(Const.SOUND, 0);
		PlayerPrefs.SetInt(Const.MUSIC, 0);
		Scene.sound.PlayBtnSound();
		Scene.sound.PlayLoopingSound(3);
		Scene.music.PlayThemeSound(0);
		Scene.patients[0].GetComponent<PatientAudioEffectsScript>().PlayClip(1);
		Assert.Empty(Host.played);
		PlayerPrefs.SetInt(Const.SOUND, 1);
		Scene.patients[0].GetComponent<PatientAudioEffectsScript>().PlayClip(1);
		Assert.Equal(new[] { "Patient1-1" }, Host.played);
	}

	[Fact]
	public void InterstitialsTakeTheFirstNetworkWithAnAd()
	{
		// AdMob has an ad here, so it is the one shown: its second interstitial is no longer
		// loaded while Facebook's still is, and AdMob's is loaded again two frames later.
		StartMenu();
		ads.ShowChoosePatientInterstitial();
		Assert.False(Scene.Field<InterstitialAd>(ads, "adMob_Interstitial_2").IsLoaded());
		Assert.True(Scene.Field<bool>(ads, "isFacebookInterstitial_2_Loaded"));
		Assert.Equal(0.9f, Fade());
		Host.Frames(2);
		Assert.True(Scene.Field<InterstitialAd>(ads, "adMob_Interstitial_2").IsLoaded());
		Host.Run(2);
		Assert.Equal(0, Fade());

		// Without an AdMob ID, the first call takes Facebook's entrance ad and the second takes
		// Heyzap's; the fade starts after a frame and is back at 0 two seconds later.
		StartMenu(admob: "");
		ads.ShowEntranceInterstitial();
		Assert.False(Scene.Field<bool>(ads, "isFacebookInterstitial_1_Loaded"));
		Assert.True(Heyzap.HZInterstitialAd.IsAvailable());
		ads.ShowEntranceInterstitial();
		Assert.False(Heyzap.HZInterstitialAd.IsAvailable());
		Host.Frame();
		Assert.Equal(0.9f, Fade());
		Host.Run(2);
		Assert.Equal(0, Fade());
		ads.ShowExitInterstitial();
		Assert.False(Heyzap.HZInterstitialAd.IsAvailable());

		// The reward message goes to the console, so standard output is captured for the frame in
		// which the incentivized ad runs, then put back.
		var log = new StringWriter();
		System.Console.SetOut(log);
		Heyzap.HZIncentivizedAd.Show();
		Host.Frame();
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("gave you a reward", log.ToString());
	}

	[Fact]
	public void CrossPromotionCyclesItsAdsOnTheButton()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllBytes(Path.Combine(folder, "a.png"), new byte[] { 1 });
		File.WriteAllBytes(Path.Combine(folder, "b.png"), new byte[] { 2 });
		StartMenu(admob: "", heyzap: "", crossFolder: "file://" + folder);
		// The button is hidden at first and shown after 5.1 seconds; 3 seconds later it has a
		// different sprite and carries an iTween.
		Assert.False(ui.CrossBtn.gameObject.activeSelf);
		Host.Run(5.1f);
		Assert.True(ui.CrossBtn.gameObject.activeSelf);
		Sprite first = ui.CrossBtn.image.sprite;
		Host.Run(3);
		Assert.NotEqual(first, ui.CrossBtn.image.sprite);
		Assert.NotNull(ui.CrossBtn.gameObject.GetComponent<iTween>());
		// A click sets CrossInterstitialAd.shownAdID to 1, and the exit interstitial then fades to
		// 0.9.
		ui.CrossBtn.onClick.Invoke();
		Assert.Equal(1, CrossInterstitialAd.shownAdID);
		ads.ShowExitInterstitial();
		Assert.Equal(0.9f, Fade());

		StartMenu(crossFolder: folder + "/none");
		Host.Run(7);
		Assert.False(ui.CrossBtn.gameObject.activeSelf);
	}
}
