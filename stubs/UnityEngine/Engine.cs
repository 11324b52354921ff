// Stand-in for the Unity engine: the frame loop, level loading and the engine's static services (time, input, screen, random, log, application).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// the levels by index: each builds its objects in code, as a scene file would hold them
		public static readonly List<Action> buildList = new List<Action>();
		public static readonly List<Transform> roots = new List<Transform>();
		public static bool ended;
		internal static readonly List<IEnumerator> routines = new List<IEnumerator>();
		internal static int load = -1;
		internal static bool quitting;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// a new game: every object, kept ones too, is gone
		public static void Reset()
		{
			roots.ToList().ForEach(t => t.gameObject.Kill());
			routines.Clear();
			touching.Clear();
			load = -1;
			quitting = ended = false;
			Application.loadedLevel = -1;
			Time.timeScale = 1;
			Input.horizontal = 0;
			Input.touches = new Touch[0];
			Random.random = new System.Random(0);
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var behaviours = Behaviours();
			foreach (var b in behaviours.Where(b => !b.started && Live(b)))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in behaviours.Where(b => b.started && Live(b)))
				Call(b, "Update");
			foreach (var r in routines.ToList())
				if (!r.MoveNext())
					routines.Remove(r);
			Triggers();
			foreach (var b in behaviours.Where(b => b.started && Live(b)))
				Call(b, "LateUpdate");
			Input.down.Clear();
			if (quitting)
			{
				Behaviours().ForEach(b => Call(b, "OnApplicationQuit"));
				ended = true;
			}
			else if (load >= 0)
				Load();
		}

		static void Load()
		{
			roots.Where(t => !t.gameObject.kept).ToList().ForEach(t => t.gameObject.Kill());
			bool first = Application.loadedLevel < 0;
			Application.loadedLevel = load;
			load = -1;
			buildList[Application.loadedLevel]();
			if (!first)
				Behaviours().ForEach(b => Call(b, "OnLevelWasLoaded", Application.loadedLevel));
		}

		// OnTriggerEnter to the behaviours on both colliders when their boxes begin to overlap
		static void Triggers()
		{
			var colliders = Active(roots).SelectMany(g => g.components.OfType<Collider>()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].Overlaps(colliders[j]))
						now.Add((colliders[i], colliders[j]));
			foreach (var (a, b) in now.Except(touching).ToList())
			{
				a.gameObject.SendMessage("OnTriggerEnter", b);
				b.gameObject.SendMessage("OnTriggerEnter", a);
			}
			touching = now;
		}

		static bool Live(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

		static List<MonoBehaviour> Behaviours() => Active(roots).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		// the objects active in the hierarchy under these transforms, parents first
		internal static IEnumerable<GameObject> Active(List<Transform> list) =>
			list.ToList().Where(t => t.gameObject.active).SelectMany(t => Active(t.children).Prepend(t.gameObject));

		internal static void Call(object target, string method, params object[] args) =>
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
}

namespace UnityEngine
{
	using UnityEngine.SceneManagement;

	public static class Application
	{
		public static string persistentDataPath = ".";

		public static int loadedLevel { get; internal set; } = -1;

		// at the end of the frame
		public static void LoadLevel(int index) => SceneManager.load = index;

		public static void Quit() => SceneManager.quitting = true;
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
		internal static float time;
	}

	public static class Input
	{
		public static float horizontal;
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>
		/// This stub returns the stored value for "Horizontal" and 0 for any other name, with no
		/// smoothing. Unity reads the axes from its input settings, smooths keyboard input and
		/// throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public static class Screen
	{
		/// <summary>
		/// This stub keeps a fixed 800, whereas Unity reports the actual screen or window width.
		/// </summary>
		public static int width = 800;
	}

	public static class Random
	{
		/// <summary>
		/// This stub seeds with 0 and reseeds on each reset, so every run repeats. Unity seeds its
		/// generator differently on each start.
		/// </summary>
		internal static System.Random random = new System.Random(0);

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}
