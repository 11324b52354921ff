// The start: does the Unity engine's part for this game. It builds the two levels in code from the project's own
// components, wired as the scene files would wire them, loads level 0 in the folder it runs in, and runs frames of
// 1/50 s on the commands that it reads from standard input, one a line (see README.md). At the end of input it quits
// as closing the window would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Sets up level 0 in the current folder, then passes each input line to Levels.Command until input
// runs out or a frame ends the game. The only state shared between calls is the engine's static
// state (SceneManager, Input, Time). Start clears and refills the build list, and Command either
// changes input or advances frames. Menu and Run are only placed in the build list; the engine
// calls them when a load finishes. They build their objects through Make, Part and Add, and Add
// sets component fields by name through reflection.
Levels.Start(Directory.GetCurrentDirectory());
// ended is checked before each read, so once a command's frame ends the game, no further line is
// read.
for (string line; !SceneManager.ended && (line = Console.ReadLine()) != null;)
	Levels.Command(line);
if (!SceneManager.ended)
{
	// Quit only sets a flag. The next frame calls OnApplicationQuit on every behaviour of an
	// active object and then sets ended.
	Application.Quit();
	SceneManager.Frame(Levels.Step);
}

public static class Levels
{
	/// <summary>
	/// This is one frame's length before timeScale, so at timeScale 1, 50 frames make one second of
	/// game time.
	/// </summary>
	public const float Step = 1 / 50f;

	public static void Start(string folder)
	{
		// Reset comes first, so a later Start drops every object, kept ones included, and begins a
		// fresh game.
		SceneManager.Reset();
		Application.persistentDataPath = folder;
		SceneManager.buildList.Clear();
		SceneManager.buildList.Add(Menu);
		SceneManager.buildList.Add(Run);
		// LoadLevel only records index 0. The first Frame builds the menu at its end, with no
		// OnLevelWasLoaded because it is the first load. The second Frame then runs Start and
		// Update on the new behaviours.
		Application.LoadLevel(0);
		SceneManager.Frame(Step);
		SceneManager.Frame(Step);
	}

	public static void Command(string line)
	{
		// Empty entries are removed, so a blank line becomes an empty array. Its FirstOrDefault is
		// null, which falls to the null case and does nothing.
		var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.FirstOrDefault())
		{
			case "wait":
				// The loop stops early if a frame ends the game. A count of 0 or less runs no
				// frames.
				for (int i = int.Parse(word[1]); i > 0 && !SceneManager.ended; i--)
					SceneManager.Frame(Step);
				break;
			case "hold":
				// Any other word, such as none, sets the axis back to 0. The value holds for every
				// later frame until the next hold.
				Input.horizontal = word[1] == "left" ? -1 : word[1] == "right" ? 1 : 0;
				break;
			case "touch":
				// The x is parsed with the invariant culture, so "0.5" reads the same in every
				// locale. This one stationary touch is reported on each frame until untouch
				// replaces it with an empty array.
				Input.touches = new[] { new Touch { position = new Vector2(float.Parse(word[1], CultureInfo.InvariantCulture), 0), phase = TouchPhase.Stationary } };
				break;
			case "untouch":
				Input.touches = new Touch[0];
				break;
			case "escape":
				// Frame clears Input.down at its end, so the key counts as pressed only during the
				// next frame that runs.
				Input.down.Add(KeyCode.Escape);
				break;
			case "click":
				Click(word[1]);
				// The handler is called directly, then one frame runs. A load or quit the handler
				// recorded therefore completes before the next command.
				SceneManager.Frame(Step);
				break;
			case "slider":
				// The first slider whose object name begins with the word, ignoring case, is
				// chosen, so "music" matches MusicSlider.
				var slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name.StartsWith(word[1], StringComparison.OrdinalIgnoreCase));
				if (slider == null)
					Console.WriteLine("no such slider on screen: " + word[1]);
				else
					slider.value = float.Parse(word[2], CultureInfo.InvariantCulture);
				break;
			case "show":
				Console.Write(Show());
				break;
			case null:
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	// what each button's onClick calls, in a frame of its own
	static void Click(string button)
	{
		// Each handler's object is looked up on every click. The ?. skips the call when a lookup
		// gives null, so a button of the other level does nothing, and only an unknown name
		// prints.
		var menu = Menu_UI_Manager.instance;
		var yesNo = Object.FindObjectOfType<YesNoButton>();
		switch (button)
		{
			case "play": Object.FindObjectOfType<Play_Game>()?.LoadGame(); break;
			case "options": menu?.EnterOptionMenu(); break;
			case "options-back": menu?.ExitOptionMenu(); break;
			case "stats": menu?.EnterStatsMenu(); break;
			case "stats-back": menu?.ExitStatsMenu(); break;
			case "credits": menu?.EnterCredits(); break;
			case "credits-back": menu?.ExitCredits(); break;
			case "exit": Object.FindObjectOfType<Exit_Button>()?.Exit(); break;
			case "yes": yesNo?.OnYes(); break;
			// no also hides the menu's yes/no panel through the menu manager, if there is one. yes
			// is left to YesNoButton alone.
			case "no":
				if (yesNo == null)
					break;
				yesNo.OnNo();
				menu?.ExitYesNo();
				break;
			default: Console.WriteLine("no such button: " + button); break;
		}
	}

	/// <summary>
	/// The output is "level N" followed by one "name: text" line for each Text found, e.g. "level
	/// 1\nScore: SCORE: 0\nMultiplier: x1\n".
	/// </summary>
	public static string Show() =>
		"level " + Application.loadedLevel + "\n" + string.Concat(Object.FindObjectsOfType<Text>().Select(t => t.name + ": " + t.text + "\n"));

	// level 0: the menu, with the track running behind it
	static void Menu()
	{
		var scores = Make("Score_Manager");
		var sfx = Make("SFX_Manager");
		var canvas = Make("Canvas");
		var normal = Make("NormalMenu", canvas);
		var options = Make("OptionsMenu", canvas);
		var stats = Make("StatsMenu", canvas, false);
		var credits = Make("CreditsMenu", canvas, false);
		var yesNo = YesNo(canvas, "QUIT? YES / NO", -1);
		// The order Music, Coin, Footstep, Pillar is what the index pairs given to SFX_Manager and
		// SliderSetValueChange rely on: 0 music, 1 coin, 2 footstep, 3 pillar.
		var sliders = new[] { "Music", "Coin", "Footstep", "Pillar" }.Select(n =>
		{
			var s = Make(n + "Slider", options);
			s.tag = "VolumeSlider";
			return s.AddComponent<Slider>();
		}).ToArray();

		Add<Score_Manager>(scores);
		// Each sound category gets a single clip. Sources starts empty, at most 4 sounds are
		// allowed, and every volume starts at 0.5.
		Add<SFX_Manager>(sfx, ("Music", sfx.AddComponent<AudioSource>()), ("MaxSoundsNum", 4), ("Sources", new List<AudioSource>()),
			("Footsteps", Clips("footstep")), ("CoinPickups", Clips("coin")), ("PillarHit", Clips("pillar")),
			("Music_Volume", 0.5f), ("Footstep_Volume", 0.5f), ("CoinPickup_Volume", 0.5f), ("Pillar_Volume", 0.5f),
			("music_vol_slider", sliders[0]), ("coin_vol_slider", sliders[1]), ("footstep_vol_slider", sliders[2]), ("pillar_vol_slider", sliders[3]));
		Add<Menu_UI_Manager>(canvas, ("highscoretext", Label("HighScore", normal)), ("StatText", Label("Stats", stats)),
			("NormalMenuObjects", normal), ("OptionsMenuObjects", options), ("StatsMenuObjects", stats),
			("CreditsMenuObjects", credits), ("YesNoMenu", yesNo));
		Add<SliderSetValueChange>(canvas, ("MusicSlider", sliders[0]), ("CoinSlider", sliders[1]), ("FootstepSlider", sliders[2]), ("PillarSlider", sliders[3]));
		Add<Close_Game>(canvas, ("YesNo", yesNo));
		Add<Play_Game>(Make("PlayButton", normal), ("GameLevel", 1));
		Add<Exit_Button>(Make("ExitButton", normal));
		// The credits are read from Assets beside the program while level 0 is being built. If
		// that file is missing, File.ReadAllText throws during the load.
		Add<LoadCredits>(credits, ("text", Label("Credits", credits)),
			("Credits", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Credits.txt")))));
		// The menu also gets the track and runner, but with playing set to false.
		Track(false);
		Add<Menu_Pacify>(Make("Menu_Pacify"));
	}

	// level 1: the run
	static void Run()
	{
		var canvas = Make("Canvas");
		// The multiplier label starts at "x1" and the score label starts empty.
		Add<UI_Manager>(canvas, ("UI_Score", Label("Score", canvas)), ("UI_Multiplier", Label("Multiplier", canvas, "x1")));
		Add<Close_Game>(canvas, ("YesNo", YesNo(canvas, "BACK TO MENU? YES / NO", 0)));
		var runner = Track(true);
		Add<Player_Input>(runner, ("constraints", 3f), ("speed", 5f));
		// Both input components sit on the runner with the same constraints (3) and speed (5), one
		// for keys and one for touches.
		Add<Player_Input_Mobile>(runner, ("constraints", 3f), ("speed", 5f));
		// Foot sits 1.6 below the runner's centre. With the runner at height 1.5, its 0.5 box is
		// centred at -0.1, within the height of the 1-thick ground at height 0.
		Add<Footstep_SFX>(Part("Foot", runner, 0, -1.6f, 0, new Vector3(0.5f, 0.5f, 0.5f)));
	}

	// the zones, the runner inside zone_list[1], and the camera that follows it
	static GameObject Track(bool playing)
	{
		// Zone0 is the start zone, with index -1 and only ground and end. Zone1 and Zone2 are the
		// presets, with indices 0 and 1.
		Add<Zone_Manager>(Make("Zone_Manager"), ("playing", playing), ("numZones", 10), ("zone_list", new List<GameObject>()),
			("start_zones", new List<GameObject> { Zone("Zone0", -1) }),
			("preset_zones", new List<GameObject> { Zone("Zone1", 0), Zone("Zone2", 1) }));
		var runner = Make("Runner");
		runner.tag = "Player";
		runner.transform.position = new Vector3(0, 1.5f, 25);
		runner.AddComponent<Collider>();
		Add<Player_Move_Forward>(runner, ("speed", 10f));
		// The camera starts at (0, 4, 17), which is 2.5 above and 8 behind the runner at (0, 1.5,
		// 25).
		Add<Camera_Follow>(Part("Camera", null, 0, 4, 17), ("to_follow", runner));
		return runner;
	}

	// a zone prefab, 20 long: an asset, so not in the scene until instantiated
	static GameObject Zone(string name, int index)
	{
		var zone = new GameObject(name);
		// The new object's transform is taken out of roots, so frames, triggers and Active()
		// searches skip this prefab and its children.
		SceneManager.roots.Remove(zone.transform);
		// The ground box is centred at z 10 and 20 long, so it spans z 0 to 20 and x -4 to 4.
		Part("Ground", zone, 0, 0, 10, new Vector3(8, 1, 20)).tag = "Ground";
		Add<Zone_End>(Part("End", zone, 0, 1.5f, 20, new Vector3(8, 2, 0.2f)), ("zone_index", index));
		// Start zones stop here, with no coin, hazard or pillar.
		if (index < 0)
			return zone;
		var coin = Part("Coin", zone, 0, 1.5f, 10, new Vector3(1, 1, 1));
		Add<Coin_Pickup>(coin);
		Add<Coin_Rotation>(coin, ("speed", 90f));
		// The hazard box covers x 2 to 3 and z 13 to 17, so it lies to the right of the zone's
		// centre line.
		Add<Reset_Level>(Part("Hazard", zone, 2.5f, 1.5f, 15, new Vector3(1, 1, 4)));
		var pillar = Part("Pillar", zone, 3, 4, 14);
		var anim = pillar.AddComponent<Animator>();
		anim.events["TriggerBox"] = "OnFall";
		Add<Pillar_Fall_Events>(pillar, ("ps", pillar.AddComponent<ParticleSystem>()));
		// This strip spans the full width at z 12, ahead of the pillar at z 14.
		Add<Pillar_Fall>(Part("PillarTrigger", zone, 0, 1.5f, 12, new Vector3(8, 2, 1)), ("anim", anim));
		var walls = Part("Walls", zone, 0, 0, 0);
		// There are two wall pieces, at x -4 and 4. Each has a one-triangle mesh of 3 vertices, 6
		// in all.
		var pieces = new[] { -4f, 4f }.Select(x => Part("WallPiece", walls, x, 1, 10).AddComponent<MeshFilter>()).ToList();
		pieces.ForEach(p => p.mesh = new Mesh { vertices = new[] { new Vector3(0, 0, -10), new Vector3(0, 2, -10), new Vector3(0, 0, 10) }, triangles = new[] { 0, 1, 2 } });
		Add<CombineChildren>(walls, ("meshFilters", pieces));
		return zone;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		// Passing false creates the object hidden, as the stats, credits and yes/no panels start.
		g.SetActive(active);
		return g;
	}

	static GameObject Part(string name, GameObject parent, float x, float y, float z, Vector3? size = null)
	{
		var g = Make(name, parent);
		g.transform.localPosition = new Vector3(x, y, z);
		// Only parts given a size get a box collider. Pillar, Walls and the wall pieces have none.
		if (size.HasValue)
			g.AddComponent<Collider>().size = size.Value;
		return g;
	}

	// a component with its fields, public or [SerializeField], set as the inspector sets them
	static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
	{
		var c = g.AddComponent<T>();
		foreach (var (field, value) in fields)
			typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
		return c;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		var t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject YesNo(GameObject canvas, string question, int level)
	{
		var g = Make("YesNo", canvas, false);
		// The question is on the panel object itself, so once the panel is shown, Show lists it
		// under the name YesNo.
		g.AddComponent<Text>().text = question;
		Add<YesNoButton>(g, ("LevelToGoToWhenYes", level));
		return g;
	}

	/// <summary>
	/// Each clip is 0.3 s long, which is 15 frames of 1/50 s.
	/// </summary>
	static List<AudioClip> Clips(string name) => new List<AudioClip> { new AudioClip { name = name, length = 0.3f } };
}
