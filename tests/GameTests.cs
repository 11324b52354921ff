// Each test starts the game afresh in a temporary folder through the start's own levels (example/), drives frames
// and input as the start does, and checks what a player sees or what the files hold.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine is entirely static state, so parallel runs are switched off for the assembly. The
/// constructor's Levels.Start resets that state for each test.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// Each test gets its own empty folder, so score.txt and Options.txt start absent. Dispose
	/// deletes the folder.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory().FullName;
	/// <summary>
	/// Console output goes to log, because sounds and errors are checked through what is written
	/// there. The old writer and culture are restored in Dispose.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	public GameTests()
	{
		Console.SetOut(log);
		// Start runs two frames, so level 0 is already built and started when a test body begins.
		Levels.Start(folder);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		CultureInfo.CurrentCulture = culture;
		Directory.Delete(folder, true);
	}

	static void Run(params string[] commands) => Array.ForEach(commands, Levels.Command);

	// click play; level 1 is loaded and started
	static void Play() => Run("click play", "wait 1");

	/// <summary>
	/// The runner is looked up on each use because every level load rebuilds it.
	/// </summary>
	static Vector3 Runner => GameObject.FindGameObjectWithTag("Player").transform.position;

	static Score_Manager Scores => Score_Manager.instance;

	static Zone_Manager Track => Zone_Manager.instance;

	string Data(string name) => Path.Combine(folder, name);

	[Fact]
	public void Menu_start_creates_the_score_file_shows_the_high_score_and_runs_the_track_without_hazards()
	{
		// score.txt holds 11 lines, all 0 before any run.
		Assert.Equal(Enumerable.Repeat("0", 11), File.ReadAllLines(Data("score.txt")));
		Assert.Equal("level 0\nHighScore: HIGH SCORE: 0\n", Levels.Show());
		var first = Track.zone_list[0];
		// 100 frames is two seconds of running. The front of zone_list is then expected to have
		// changed.
		Run("wait 100");
		Assert.NotSame(first, Track.zone_list[0]);
		Assert.NotEmpty(Object.FindObjectsOfType<Zone_End>());
		// The menu track has no hazards, because Track builds Reset_Level only in preset zones.
		// zone_list therefore holds the start zone's copies here.
		Assert.Empty(Object.FindObjectsOfType<Reset_Level>());
	}

	[Fact]
	public void Play_counts_the_run_and_loads_the_run_with_score_0_and_x1()
	{
		Play();
		Assert.Equal(1ul, Scores.numberOfRuns);
		Assert.Equal("level 1\nScore: SCORE: 0\nMultiplier: x1\n", Levels.Show());
	}

	[Fact]
	public void Running_adds_distance_only_while_playing_and_the_camera_keeps_its_offset()
	{
		// Fifty menu frames count no distance, because the menu's zone manager is not playing.
		Run("wait 50");
		Assert.Equal(0f, Scores.totalDistance);
		Play();
		Run("wait 99");
		Assert.Equal(20, Scores.totalDistance, 1);
		Assert.Equal(Scores.totalDistance, Scores.longestDistance);
		var camera = Object.FindObjectOfType<Camera_Follow>().transform.position;
		// 4 - 1.5 = 2.5 up and 17 - 25 = -8 behind are the offsets at build, and the camera is
		// expected to keep them.
		Assert.Equal((2.5f, -8f), (camera.y - Runner.y, camera.z - Runner.z));
	}

	[Fact]
	public void Keys_steer_up_to_the_constraints_and_touches_steer_by_screen_half()
	{
		Play();
		// After 33 frames holding right, the runner is expected to sit exactly at the constraint
		// of 3.
		Run("hold right", "wait 33");
		Assert.Equal(3f, Runner.x);
		// The restart puts the runner back at x 0.
		Levels.Start(folder);
		Play();
		Run("hold left", "wait 40");
		Assert.Equal(-3f, Runner.x);
		// 10 frames of 1/50 s are 0.2 s, which at speed 5 is the 1 unit from -3 to -2.
		Run("hold none", "touch 100", "wait 10");
		Assert.Equal(-2, Runner.x, 3);
		// 5 frames are 0.1 s, or 0.5 units, which moves the runner from -2 to -2.5. After untouch
		// the position holds.
		Run("touch 700", "wait 5", "untouch", "wait 5");
		Assert.Equal(-2.5, Runner.x, 3);
		// 10 more frames would move it 1 unit, but the constraint stops it at -3.
		Run("touch 700", "wait 10");
		Assert.Equal(-3f, Runner.x);
	}

	[Fact]
	public void Zones_are_recycled_at_each_zone_end_with_their_meshes_combined()
	{
		Play();
		var zones = Track.zone_list.ToList();
		// 80 frames is 1.6 s. The first zone is expected to be hidden and the others shifted
		// forward one place, with no duplicates.
		Run("wait 80");
		Assert.False(zones[0].activeSelf);
		Assert.Equal(zones.Skip(1), Track.zone_list.Take(zones.Count - 1));
		Assert.Equal(zones.Count, Track.zone_list.Distinct().Count());
		// Zones are laid 20 apart from z 0.
		Assert.Equal(Enumerable.Range(0, zones.Count).Select(i => 20f * i), Track.zone_list.Select(z => z.transform.position.z));
		Assert.InRange(Runner.z, 19, 40);
		var combined = Track.zone_list[1].GetComponentInChildren<CombineChildren>();
		// The count of 6 is the two wall pieces' 3 vertices each.
		Assert.Equal(6, combined.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.All(combined.meshFilters, f => Assert.False(f.gameObject.activeSelf));
	}

	[Fact]
	public void Coins_score_100_times_the_multiplier_only_in_the_run_and_turn()
	{
		var coin = Track.zone_list[1].GetComponentInChildren<Coin_Pickup>().gameObject;
		// In the menu the coin stays active and no coin is counted.
		Run("wait 30");
		Assert.True(coin.activeSelf);
		Assert.Equal(0ul, Scores.totalCoins);
		Play();
		coin = Track.zone_list[1].GetComponentInChildren<Coin_Pickup>().gameObject;
		var facing = coin.transform.forward;
		Run("wait 25");
		Assert.False(coin.activeSelf);
		Assert.NotEqual(facing.y, coin.transform.forward.y);
		Assert.Contains("sound: coin", log.ToString());
		Assert.Contains("SCORE: 100\n", Levels.Show());
		// 300 is the first 100 plus 200 for a coin taken at x2.
		Run("wait 100");
		Assert.Contains("SCORE: 300\n", Levels.Show());
		Assert.Equal((2ul, 2ul), (Scores.totalCoins, Scores.coins_this_run));
	}

	[Fact]
	public void A_zone_cleared_of_coins_raises_the_multiplier_and_a_missed_coin_resets_it()
	{
		Play();
		Run("wait 80");
		Assert.Contains("Multiplier: x2", Levels.Show());
		// Holding left moves the runner to -3, away from the coin at x 0. The missed coin brings
		// the multiplier back to x1, while the highest stays 2.
		Run("hold left", "wait 100");
		Assert.Contains("Multiplier: x1", Levels.Show());
		Assert.Equal((1ul, 2ul), (Scores.m_score_multiplier, Scores.highestMultiplier));
	}

	[Fact]
	public void A_pillar_trigger_drops_the_pillar_with_its_sound_and_particles()
	{
		Play();
		var particles = Track.zone_list[1].GetComponentInChildren<ParticleSystem>();
		// The particles are expected to start between frame 25 and frame 35 of the run.
		Run("wait 25");
		Assert.False(particles.isPlaying);
		Run("wait 10");
		Assert.True(particles.isPlaying);
		Assert.Contains("sound: pillar", log.ToString());
	}

	[Fact]
	public void A_hazard_ends_the_run_at_the_menu_and_saves_the_high_score_and_most_coins()
	{
		Play();
		// The first 25 frames take the coin for 100 points. Holding right then leads into the
		// hazard box at x 2 to 3.
		Run("wait 25", "hold right", "wait 60");
		Assert.Equal("level 0\nHighScore: NEW HIGHEST SCORE: 100\n", Levels.Show());
		var saved = File.ReadAllLines(Data("score.txt"));
		Assert.Equal(("1", "100", "1"), (saved[0], saved[2], saved[8]));
		Play();
		// This run goes right without taking the coin, so the high score stays 100 and most coins
		// stays 1.
		Run("hold right", "wait 60");
		Assert.Equal("level 0\nHighScore: HIGH SCORE: 100\n", Levels.Show());
		Assert.Equal(1ul, Scores.mostCoins);
	}

	[Fact]
	public void Stats_show_averages_of_the_saved_runs_and_0_with_no_runs()
	{
		Run("click stats");
		Assert.StartsWith("level 0\nStats: STATS \nNumber Of Runs: 0\n", Levels.Show());
		Assert.Contains("Average Score: 0\n", Levels.Show());
		File.WriteAllLines(Data("score.txt"), new[] { "4", "1000", "700", "0", "100", "60", "0", "12", "5", "0", "6" });
		Levels.Start(folder);
		Assert.Contains("HIGH SCORE: 700", Levels.Show());
		Run("click stats");
		var stats = Levels.Show();
		Assert.Contains("High Score: 700\nAverage Score: 250\nTotal Distance Run: 100\nLongest Distance Run: 60\nAverage Distance Run: 25\n", stats);
		Assert.Contains("Average Coins Collected: 3\nHighest Score Multiplier: 6\n", stats);
		Run("click stats-back");
		Assert.Contains("HighScore", Levels.Show());
	}

	[Fact]
	public void Sliders_set_the_volumes_which_are_saved_on_quit_and_read_at_the_next_start()
	{
		// a locale whose decimal separator is the file's own comma
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Run("click options", "slider Music 0.2", "slider Coin 0.8", "slider Footstep 0.3", "slider Pillar 0.4");
		var sounds = SFX_Manager.instance;
		Assert.Equal((0.2f, 0.2f, 0.4f, 0.3f, 0.4f), (sounds.Music_Volume, sounds.Music.volume, sounds.CoinPickup_Volume, sounds.Footstep_Volume, sounds.Pillar_Volume));
		Run("click options-back", "click exit", "wait 1");
		Assert.True(SceneManager.ended);
		Assert.Equal("0.2,0.3,0.4,0.4", File.ReadAllText(Data("Options.txt")));
		Levels.Start(folder);
		Assert.Equal(0.8f, SFX_Manager.instance.coin_vol_slider.value);
		Assert.Equal(0.4f, SFX_Manager.instance.pillar_vol_slider.value);
		// Three values instead of the saved four make the load log an error, and the volumes stay
		// at their 0.5 defaults.
		File.WriteAllText(Data("Options.txt"), "1,1,1");
		Levels.Start(folder);
		Assert.Contains("Error: File did not contain enough/contained too much data.", log.ToString());
		Assert.Equal(0.5f, SFX_Manager.instance.Music_Volume);
	}

	[Fact]
	public void Credits_show_the_credits_file()
	{
		Run("click options", "click credits");
		var credits = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Credits.txt"));
		Assert.Equal("level 0\nCredits: " + credits + "\n", Levels.Show());
		Run("click credits-back");
		Assert.NotNull(Object.FindObjectOfType<Slider>());
	}

	[Fact]
	public void Footsteps_sound_on_the_ground_sources_free_when_their_clip_ends_and_busy_sources_drop_sounds()
	{
		Play();
		var sounds = SFX_Manager.instance;
		Assert.Contains("sound: footstep", log.ToString());
		// One footstep takes one source at the start of the run. 17 frames are 0.34 s, which
		// outlasts the 0.3 s clip, so every source is free again afterwards.
		Assert.Single(sounds.Sources, s => s.gameObject.activeSelf);
		Run("wait 17");
		Assert.DoesNotContain(sounds.Sources, s => s.gameObject.activeSelf);
		for (int i = 0; i < 5; i++)
			sounds.SpawnSFX(SFX_Manager.FX_Category.ePillarHit, Runner);
		Assert.Equal(4, log.ToString().Split("sound: pillar").Length - 1);
		Assert.Contains("Too many sounds to spawn new SFX", log.ToString());
	}

	[Fact]
	public void Escape_opens_yes_no_which_pauses_the_run_resumes_goes_to_the_menu_and_quits_from_it()
	{
		Play();
		// escape is seen only by the frame that follows it, hence the wait of 1.
		Run("escape", "wait 1");
		Assert.Contains("YesNo: BACK TO MENU? YES / NO", Levels.Show());
		var paused = Runner.z;
		Run("wait 10");
		// While the panel is open the runner does not advance.
		Assert.Equal(paused, Runner.z);
		Run("click no", "wait 10");
		Assert.True(Runner.z > paused);
		Assert.DoesNotContain("YesNo", Levels.Show());
		// The click's own frame ends with the load to level 0, and the waits run Start on the
		// menu.
		Run("escape", "wait 1", "click yes", "wait 2");
		Assert.Equal("level 0\nHighScore: HIGH SCORE: 0\n", Levels.Show());
		Run("escape", "wait 1");
		Assert.Equal("level 0\nYesNo: QUIT? YES / NO\n", Levels.Show());
		Run("click no");
		Assert.Contains("HighScore", Levels.Show());
		// Back at the menu, escape twice ends the game, and score.txt keeps its 11 lines.
		Run("escape", "wait 1", "escape", "wait 1");
		Assert.True(SceneManager.ended);
		Assert.Equal(11, File.ReadAllLines(Data("score.txt")).Length);
	}

	[Fact]
	public void Back_at_the_menu_the_kept_managers_stay_alone_and_take_the_new_sliders()
	{
		Play();
		var sounds = SFX_Manager.instance;
		// Steering right into the hazard ends the run. The extra frame lets the rebuilt menu
		// start.
		Run("hold right", "wait 60", "wait 1");
		Assert.Single(Object.FindObjectsOfType<Score_Manager>());
		// The menu rebuild adds new managers, yet only one of each is expected to remain, and the
		// SFX_Manager is the first one, now bound to the menu's new sliders.
		Assert.Same(sounds, Assert.Single(Object.FindObjectsOfType<SFX_Manager>()));
		Run("click options", "slider Music 0.7");
		Assert.Equal(0.7f, sounds.Music_Volume);
		Assert.Same(Object.FindObjectsOfType<Slider>()[0], sounds.music_vol_slider);
	}
}
