// Plays the engine's part of starting the game: it creates the objects that StartScene,
// ChoosePatientScene and ChooseLevelScene hold (blank placeholder sprites and clips), runs frames
// through the engine stand-in, and walks through the menus as a player would, printing what the
// player would see after each step.
using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The fields keep the scripts each scene builder creates, so later steps can call their button
/// handlers directly, as a click would.
/// </summary>
static class Program
{
    static UiStart ui;
    static ChoosePatient choosePatient;
    static ChooseLevel chooseLevel;
    /// <summary>
    /// This counts the Host.played entries that Show has already printed, so each step lists only
    /// the sounds started since the previous step.
    /// </summary>
    static int heard;

    static void Main()
    {
        // Host.Start resets the engine's objects, queued callbacks, PlayerPrefs and time. It then
        // runs BuildStartScene, so every field set there is in place before any script gets Awake.
        Host.Start(Const.START_SCENE, BuildStartScene);
        // This is registered after the start scene exists, so it builds only the two later scenes
        // as each one loads.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // ChoosePatient gets no fields set, because only its OnPatientPress is called below.
            if (scene.name == Const.CHOOSE_PATIENT) choosePatient = Make("ChoosePatient", null).AddComponent<ChoosePatient>();
            if (scene.name == Const.CHOOSE_LEVEL) BuildChooseLevelScene();
        };
        // The first frame sends Start to every script. Work they queue with Host.Later, such as ad
        // load callbacks, runs at the start of the second frame.
        Host.Frames(2);
        Show("Start menu");

        ui.OnSoundPress();
        Host.Frame();
        Show("Sound turned off");

        ui.OnMusicPress();
        Host.Frame();
        Show("Music turned off");
        ui.OnMusicPress();
        Host.Frame();
        Show("Music turned on");

        ui.OnInfoPress();
        Host.Frame();
        Show("Info opened: " + ui.infoMenu.activeSelf);
        // Host.Key holds Escape down for a single frame and clears it when that frame ends.
        Host.Key(KeyCode.Escape);
        Show("Escape, info open: " + ui.infoMenu.activeSelf);

        ui.OnPlayPress();
        // A requested scene load happens at the start of the next frame, so at least one frame
        // must pass before choosePatient is set.
        Host.Frames(2);
        Show("Play pressed");

        choosePatient.OnPatientPress(2);
        Host.Frames(2);
        Show("Patient 2 picked (stored: " + PlayerPrefs.GetInt(Const.PATIENT_CHOOSEN) + ")");
        // Only Level1 is built interactable, so any other name listed here was made interactable
        // by ChooseLevel itself.
        Console.WriteLine("  Levels open: " + string.Join(", ", chooseLevel.levels.Where(l => l.GetComponent<Button>().interactable).Select(l => l.name)));

        chooseLevel.OnLevelPress("1");
        Host.Frame();
        Show("Level 1 picked, end effect showing: " + chooseLevel.endEffect.activeSelf);
        while (SceneManager.GetActiveScene().name == Const.CHOOSE_LEVEL) Host.Frame();
        Show("Level loaded after " + Time.time.ToString("F2") + " s of game time");
    }

    static void Show(string step)
    {
        // adMob_Banner is a private instance field, so it is read through reflection from the
        // AdvertisementManager singleton to report whether the banner is on screen.
        BannerView banner = (BannerView)typeof(AdvertisementManager).GetField("adMob_Banner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdvertisementManager.instance);
        Console.WriteLine(step);
        Console.WriteLine("  Scene: " + SceneManager.GetActiveScene().name + ", Sound " + PlayerPrefs.GetInt(Const.SOUND, 1) + ", Music " + PlayerPrefs.GetInt(Const.MUSIC, 1)
            + ", banner " + (banner.IsShown ? "shown" : "hidden") + ", ad fade " + AdvertisementManager.instance.imageFade.canvasRenderer.GetAlpha().ToString("F2") + ", theme " + (MusicManager.instance.themeSource.isPlaying ? "playing" : "silent"));
        // Sounds appear as clip names in the order they started, from both one-shots and Play
        // calls.
        Console.WriteLine("  Heard: " + (Host.played.Count > heard ? string.Join(", ", Host.played.Skip(heard)) : "nothing"));
        heard = Host.played.Count;
    }

    /// <summary>
    /// This builds a GameObject under an optional parent. One made inactive gets no Awake until it
    /// is activated, which is how the menus start hidden.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static Sprite Blank(string name)
    {
        // The sprite takes its name from the texture, so the 1x1 texture is named after the
        // sprite.
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
    }

    static AudioClip[] Clips(string prefix, int count)
    {
        // Each clip is 44100 samples at 44100 Hz, so one second long. Names run prefix0, prefix1
        // and so on, for example sound0 to sound25 for a count of 26.
        return Enumerable.Range(0, count).Select(i => AudioClip.Create(prefix + i, 44100, 1, 44100, false)).ToArray();
    }

    static void BuildStartScene()
    {
        var ads = Make("AdvertisementManager", null).AddComponent<AdvertisementManager>();
        ads.imageFade = Make("Fade", ads.gameObject).AddComponent<Image>();
        ads.textLoading = Make("Loading", ads.gameObject).AddComponent<Text>();
        ads.AdMobAppID = "admob-app";
        ads.AdMobBannerID = "admob-banner";
        ads.AdMobInterstitialID_1 = "admob-interstitial-1";
        ads.AdMobInterstitialID_2 = "admob-interstitial-2";
        ads.FacebookInterstitialID_1 = "facebook-interstitial-1";
        ads.FacebookInterstitialID_2 = "facebook-interstitial-2";
        ads.heyzapPublisherID = "heyzap-publisher";

        var sound = Make("SoundManager", null).AddComponent<SoundManager>();
        sound.effectsSource = sound.gameObject.AddComponent<AudioSource>();
        sound.loopSource = sound.gameObject.AddComponent<AudioSource>();
        // With 26 clips, indexes 0 to 25 are valid for SoundManager, and any larger index throws.
        sound.clips = Clips("sound", 26);
        var music = Make("MusicManager", null).AddComponent<MusicManager>();
        music.themeSource = music.gameObject.AddComponent<AudioSource>();
        music.themes = Clips("theme", 3);

        var canvas = Make("Canvas", null);
        ui = canvas.AddComponent<UiStart>();
        // The five menus start inactive, as closed panels.
        ui.infoMenu = Make("InfoMenu", canvas, false);
        ui.exitMenu = Make("ExitMenu", canvas, false);
        ui.licensesMenu = Make("LicensesMenu", canvas, false);
        ui.howToPlayMenu = Make("HowToPlayMenu", canvas, false);
        ui.myMenu = Make("MyMenu", canvas, false);
        ui.sound = Make("SoundButton", canvas);
        ui.sound.AddComponent<Image>();
        ui.music = Make("MusicButton", canvas);
        ui.music.AddComponent<Image>();
        ui.soundSprtOn = Blank("SoundOn");
        ui.soundSprtOff = Blank("SoundOff");
        ui.musicSprtOn = Blank("MusicOn");
        ui.musicSprtOff = Blank("MusicOff");
        var cross = Make("CrossPromotionButton", canvas);
        cross.AddComponent<Image>();
        ui.CrossBtn = cross.AddComponent<Button>();
    }

    static void BuildChooseLevelScene()
    {
        var canvas = Make("Canvas", null);
        chooseLevel = canvas.AddComponent<ChooseLevel>();
        chooseLevel.quitMenu = Make("QuitMenu", canvas, false);
        // There are five level buttons, matching the five level scenes that SceneStartUp lists in
        // the same order.
        chooseLevel.levels = new GameObject[5];
        chooseLevel.buttonsUI = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            chooseLevel.levels[i] = Make("Level" + (i + 1), canvas);
            chooseLevel.buttonsUI[i] = chooseLevel.levels[i].AddComponent<Image>();
            // Only the first level button starts interactable.
            chooseLevel.levels[i].AddComponent<Button>().interactable = i == 0;
        }
        // The end effect is a separate root object that starts inactive, so its EndEffectScript
        // gets Awake only when it is activated.
        chooseLevel.endEffect = Make("EndEffect", null, false);
        chooseLevel.endEffect.AddComponent<EndEffectScript>();
    }
}
