// Stand-in for the Unity engine's player loop, not the engine: scenes built by the host, frames of
// fixed game time, Invoke timers, Rigidbody motion, Destroy and scene loads at the end of a frame.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 1 / 60f;
		// The host's scenes: each builds its objects as the scene file would
		public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static float clock;
		internal static string scene, loading;
		internal static readonly List<MonoBehaviour> waking = new List<MonoBehaviour>();
		internal static readonly List<(MonoBehaviour behaviour, string method, float at)> timers = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();

		public static void Reset()
		{
			objects.Clear(); waking.Clear(); timers.Clear(); destroyed.Clear();
			scene = loading = null;
			clock = 0;
			quit = false;
			Time.timeScale = 1;
		}

		public static void Load(string name)
		{
			bool first = scene == null;
			objects.RemoveAll(o => !Root(o).kept);
			timers.RemoveAll(t => !objects.Contains(t.behaviour.gameObject));
			scene = name;
			scenes[name]();
			Wake();
			if (!first) foreach (var b in Behaviours()) Call(b, "OnLevelWasLoaded");
		}

		public static void Run(float seconds)
		{
			for (int i = (int)System.Math.Round(seconds / frameTime); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			Wake();
			Time.unscaledDeltaTime = frameTime;
			// deltaTime is a fixed 1/60 s times timeScale on every frame, whereas Unity measures
			// each frame's real length.
			Time.deltaTime = frameTime * Time.timeScale;
			foreach (var b in Behaviours())
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			foreach (var b in Behaviours())
				if (b.started && Live(b)) Call(b, "Update");
			clock += Time.deltaTime;
			foreach (var timer in timers.Where(t => t.at <= clock).ToList())
			{
				timers.Remove(timer);
				if (objects.Contains(timer.behaviour.gameObject)) Call(timer.behaviour, timer.method);
			}
			// Bodies move here, after Update and the timers, by velocity alone, with no gravity or
			// collisions; Unity steps physics in its own fixed steps before Update.
			foreach (var o in objects.Where(o => o.activeInHierarchy))
			{
				var body = o.GetComponent<Rigidbody>();
				if (body == null) continue;
				o.transform.position += body.velocity * Time.deltaTime;
				body.velocity *= System.Math.Max(0, 1 - body.drag * Time.deltaTime);
			}
			foreach (var o in destroyed) Remove(o);
			destroyed.Clear();
			if (loading != null)
			{
				string name = loading;
				loading = null;
				Load(name);
			}
		}

		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Copy(original, null, map);
			// References inside the copied hierarchy point at the copies
			foreach (var b in map.Values.OfType<MonoBehaviour>())
				foreach (var field in b.GetType().GetFields(Flags))
				{
					object value = field.GetValue(b);
					if (value is Object o && map.ContainsKey(o)) field.SetValue(b, map[o]);
					else if (value is Object[] array)
					{
						var mapped = (Object[])array.Clone();
						for (int i = 0; i < mapped.Length; i++)
							if (mapped[i] != null && map.ContainsKey(mapped[i])) mapped[i] = map[mapped[i]];
						field.SetValue(b, mapped);
					}
				}
			Wake();
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)original.Copy();
			copy.name = original.name + (parent == null ? "(Clone)" : "");
			copy.kept = false;
			copy.components = new List<Component>();
			map[original] = copy;
			objects.Add(copy);
			foreach (var c in original.components)
			{
				var component = (Component)c.Copy();
				component.gameObject = copy;
				copy.components.Add(component);
				map[c] = component;
				if (component is MonoBehaviour b) { b.started = false; waking.Add(b); }
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static void Wake()
		{
			while (waking.Count > 0)
			{
				var b = waking[0];
				waking.RemoveAt(0);
				Call(b, "Awake");
			}
		}

		static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);
		static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy && objects.Contains(b.gameObject);
		static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Remove(GameObject o)
		{
			objects.Remove(o);
			timers.RemoveAll(t => t.behaviour.gameObject == o);
			foreach (var child in o.transform.children.ToList()) Remove(child.gameObject);
		}

		static void Call(MonoBehaviour b, string method) =>
			b.GetType().GetMethod(method, Flags, null, System.Type.EmptyTypes, null)?.Invoke(b, null);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard output, whereas Unity writes to its console and log.
		/// </summary>
		public static void Log(object message) => System.Console.WriteLine(message);
	}

	public static class Application
	{
		// The stand-in prints the address a browser would open
		public static void OpenURL(string url) => System.Console.WriteLine("OpenURL " + url);
		/// <summary>
		/// Only sets a flag that the host's loop reads, whereas Unity closes the player.
		/// </summary>
		public static void Quit() => Engine.quit = true;
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
	}

	// Integer settings kept as key=value lines in a file of the working folder
	public static class PlayerPrefs
	{
		const string path = "playerprefs.txt";
		static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs => prefs ??= System.IO.File.Exists(path)
			? System.IO.File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();
		public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		/// <summary>
		/// Every SetInt writes the file at once, whereas Unity writes to disk on PlayerPrefs.Save
		/// or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		static void Save() => System.IO.File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// Loaded at the end of the frame
		public static void LoadScene(string sceneName) => Engine.loading = sceneName;
		public static Scene GetActiveScene() => new Scene { name = Engine.scene };
	}
}
