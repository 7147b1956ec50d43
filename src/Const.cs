/*
 * Collects, as static strings, the scene names passed to SceneManager.LoadScene and the keys the
 * screens share through PlayerPrefs.
 */
using UnityEngine;

public class Const : MonoBehaviour
{

	/// <summary>
	/// These names must match scenes in the build settings for LoadScene by name to find them.
	/// </summary>
	public static string START_SCENE = "StartScene";
	public static string CHOOSE_PATIENT = "ChoosePatientScene";
	public static string CHOOSE_LEVEL = "ChooseLevelScene";
	public static string CURE_FOOT = "CureFootScene";
	public static string CURE_BURNED = "CureBurnedScene";
	public static string FOOT_SURGERY = "FootSurgeryScene";
	public static string SCAN_FOOT = "ScanFootScene";
	public static string FOOT_ANTIPARASITE = "FootAntiparasiteScene";
    public static string PEDICURE = "PedicureScene";
	public static string PREVIEW = "PreviewScene";
	public static string GALLERY = "GalleryScene";
	/// <summary>
	/// LOAD_MENU, PATIENT_CHOOSEN, LEVEL_UNLOCKED and LOADED_FROM_START are read and written as
	/// PlayerPrefs keys; LEVEL_UNLOCKED is a prefix that ChooseLevel joins with the patient number.
	/// </summary>
	public static string LOAD_MENU = "LoadMenu";
	public static string BACKYES = "BackYes";
	public static string SOUND = "Sound";
	public static string MUSIC = "Music";
	public static string PATIENT_CHOOSEN = "Patient";
	public static string LEVEL_UNLOCKED = "LevelUnlocked";
	public static string COUNTER = "Counter";
    public static string PEDICURE_END = "LvLEnded";
	public static string LOADED_FROM_START = "LoadedFromStart";
	public static string USED_TWEESERS = "UsedTweesers";
    public static string SHARE_IMAGE_SUBJECT = "";
    public static string SHARE_IMAGE_TITLE = "";
    public static string SHARE_IMAGE_TEXT = "";
}
