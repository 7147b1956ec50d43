// The shared builder: objects as the game's scenes hold them, made inside Host.Start so that every
// field is set before Awake, as Unity loads a scene.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	public static SoundManager sound;
	public static MusicManager music;
	public static GameObject[] patients;

	public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.SetParent(parent.transform);
		go.AddComponent<SpriteRenderer>();
		go.SetActive(active);
		return go;
	}

	// An object that takes presses and triggers.
	public static GameObject Body(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		GameObject go = Make(name, parent, tag, active);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	// A dragged tool: MoveTools, a pulse and a collider, and its trigger tip as child 0 when asked.
	public static GameObject Tool(string name, string tipTag = null, bool locked = false)
	{
		GameObject tool = Body(name);
		tool.AddComponent<MoveTools>();
		tool.AddComponent<BlinkAnimation>().enabled = !locked;
		tool.GetComponent<BoxCollider2D>().enabled = !locked;
		if (tipTag != null) Body(name + "Tip", tool, tipTag);
		return tool;
	}

	public static GameObject Tip(GameObject tool, int index = 0) { return tool.transform.GetChild(index).gameObject; }

	public static GameObject[] Spots(string tag, int count, GameObject parent = null)
	{
		parent = parent ?? Make("Spots");
		return Enumerable.Range(0, count).Select(i => Body("Spot" + i, parent, tag)).ToArray();
	}

	// The copy a tool leaves once the original is gone.
	public static GameObject Copy<T>() where T : Component { return Object.FindObjectOfType<T>().gameObject; }

	public static string Name(GameObject go) { return go.GetComponent<SpriteRenderer>().sprite.texture.name; }

	public static Sprite Blank(string name) { return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero); }

	public static Sprite[] Blanks(string name) { return Enumerable.Range(0, 3).Select(i => Blank(name + i)).ToArray(); }

	static AudioClip[] Clips(string prefix, int count)
	{
		return Enumerable.Range(0, count).Select(i => AudioClip.Create(prefix + i, 44100, 1, 44100, false)).ToArray();
	}

	/// <summary>The sound and music managers, and a main camera with SceneStartUp and three patients.</summary>
	public static void Managers()
	{
		sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		sound.effectsSource = sound.gameObject.AddComponent<AudioSource>();
		sound.loopSource = sound.gameObject.AddComponent<AudioSource>();
		sound.clips = Clips("sound", 26);
		music = new GameObject("MusicManager").AddComponent<MusicManager>();
		music.themeSource = music.gameObject.AddComponent<AudioSource>();
		music.themes = Clips("theme", 3);
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		patients = Enumerable.Range(1, 3).Select(i => Make("Patient" + i)).ToArray();
		foreach (GameObject patient in patients)
		{
			patient.GetComponent<SpriteRenderer>().sprite = Blank(patient.name);
			patient.AddComponent<AudioSource>();
			patient.AddComponent<PatientAudioEffectsScript>().clips = Clips(patient.name + "-", 3);
		}
		camera.AddComponent<SceneStartUp>().patients = patients;
	}

	/// <summary>A level scene: the managers and patients, then what build adds; one frame run.</summary>
	public static void Level(System.Action build, string scene = "CureFootScene")
	{
		Host.Start(scene, () => { Managers(); build(); });
		Host.Frame();
	}

	public static bool Unlocked(GameObject tool)
	{
		return tool.GetComponent<BoxCollider2D>().enabled && tool.GetComponent<BlinkAnimation>().enabled;
	}

	public static string Face(int patient) { return Name(patients[patient]); }

	// The faded copy's alpha, of the tool whose script (or whose tip's script) is T; the copy takes no presses.
	public static float Faded<T>() where T : Component
	{
		GameObject go = Copy<T>();
		go = go.GetComponent<MoveTools>() != null ? go : go.transform.parent.gameObject;
		Xunit.Assert.False(go.GetComponent<BoxCollider2D>()?.enabled == true);
		return Color(go).a;
	}

	public static Color Color(GameObject go) { return go.GetComponent<SpriteRenderer>().color; }

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	public static Button Button(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}
}
