// Engine stand-in (plain, not the engine): the frame loop, timers, coroutines, scene loading and
// the host's side of input, screen, sound and saved prefs. The host (example/) builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Timer> destroys = new List<Timer>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;
		static int levelToLoad = -1;

		class Timer { public float due; public int frame; public MonoBehaviour owner; public Action action; public Object target; }

		/// <summary>Builds scene n: called by LoadLevel with the old scene gone.</summary>
		public static Action<int> SceneBuilder;
		public static Action<string> Log = Console.WriteLine;
		public static float FrameTime = 0.02f;
		public static int LoadedLevel { get; private set; }

		// Input for the next frame, set by the host.
		public static bool Fire1;
		static bool fire1Before;
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		public static string Key;
		public static string Click;

		/// <summary>What the GUI drew on the last frame, one line each; sounds played since the host cleared it.</summary>
		public static readonly List<string> Drawn = new List<string>();
		public static readonly List<string> Sounds = new List<string>();

		internal static IEnumerable<Component> LiveComponents()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed) yield return c;
		}

		public static IEnumerable<GameObject> LiveObjects() { return objects.Where(go => !go.destroyed).ToArray(); }

		/// <summary>Takes a tree out of the scene: a template that is not found or updated.</summary>
		public static GameObject Prefab(GameObject root)
		{
			foreach (GameObject go in root.transform.Tree()) objects.Remove(go);
			return root;
		}

		/// <summary>Calls the named method with no parameter or one; an object without it ignores the call.</summary>
		internal static void Call(Component target, string name, object value = null)
		{
			if (!target) return;
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo method))
				methods[key] = method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			if (method == null || (method.GetParameters().Length == 1 && value == null)) return;
			try
			{
				object result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine && target is MonoBehaviour mb) Resume(mb, routine);
			}
			catch (Exception e)
			{
				// As in the engine, a script's error is logged and the frame goes on.
				Log((e is TargetInvocationException ? e.InnerException : e).ToString());
			}
		}

		internal static void Schedule(MonoBehaviour owner, float delay, Action action)
		{
			timers.Add(new Timer { due = Time.time + delay, frame = frame, owner = owner, action = action });
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
			Schedule(owner, wait, () => Resume(owner, routine));
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t <= 0 && obj is GameObject go) go.dying = true;
			destroys.Add(new Timer { due = Time.time + t, target = obj });
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in go.transform.Tree().ToArray())
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			}
			else
			{
				obj.destroyed = true;
				if (obj is Component c) c.gameObject.components.Remove(c);
			}
		}

		/// <summary>Has the host load scene n at the end of the frame.</summary>
		internal static void RequestLoad(int level) { levelToLoad = level; }

		/// <summary>Loads scene n: the old scene's objects are gone, the new ones all in place before the first Awake.</summary>
		public static void Load(int level)
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			timers.Clear();
			destroys.Clear();
			Drawn.Clear();
			Physics.Reset();
			LoadedLevel = level;
			levelToLoad = -1;
			SceneBuilder(level);
			foreach (Component c in LiveComponents().ToArray())
				Call(c, "Awake");
		}

		/// <summary>One frame: physics, Start of new scripts, Update, due timers, LateUpdate, OnGUI, destroys.</summary>
		public static void Step()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.buttonUp = fire1Before && !Fire1;
			Input.button = Fire1;
			fire1Before = Fire1;
			Physics.Step(Time.deltaTime);
			for (MonoBehaviour[] fresh; (fresh = LiveComponents().OfType<MonoBehaviour>().Where(b => !b.started).ToArray()).Length > 0;)
				foreach (MonoBehaviour b in fresh)
				{
					b.started = true;
					Call(b, "Start");
				}
			MonoBehaviour[] running = LiveComponents().OfType<MonoBehaviour>().Where(b => b.started).ToArray();
			foreach (MonoBehaviour b in running) Call(b, "Update");
			foreach (Timer t in timers.Where(t => t.due <= Time.time && t.frame < frame).ToArray())
			{
				timers.Remove(t);
				if (t.owner) t.action();
			}
			foreach (MonoBehaviour b in running) Call(b, "LateUpdate");
			Drawn.Clear();
			GUI.offsets.Clear();
			foreach (MonoBehaviour b in running) Call(b, "OnGUI");
			foreach (Timer t in destroys.Where(t => t.due <= Time.time).ToArray())
			{
				destroys.Remove(t);
				DestroyNow(t.target);
			}
			Axes.Clear();
			Key = null;
			Click = null;
			if (levelToLoad >= 0) Load(levelToLoad);
		}

		/// <summary>Calls OnDrawGizmos on the scene's scripts, as the editor's scene view does, and returns the icons drawn.</summary>
		public static List<string> DrawGizmos()
		{
			Gizmos.icons.Clear();
			foreach (Component c in LiveComponents().ToArray()) Call(c, "OnDrawGizmos");
			return Gizmos.icons;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message.ToString()); }
	}

	public static class Application
	{
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
	}

	public static class Input
	{
		internal static bool button, buttonUp;
		public static bool GetButton(string name) { return name == "Fire1" && button; }
		public static bool GetButtonUp(string name) { return name == "Fire1" && buttonUp; }
		public static float GetAxis(string name) { return Engine.Axes.TryGetValue(name, out float v) ? v : 0; }
	}

	public class Event
	{
		string key;
		public static Event current { get { return new Event { key = Engine.Key }; } }
		public static Event KeyboardEvent(string key) { return new Event { key = key }; }
		public override bool Equals(object other) { return other is Event e && key != null && key == e.key; }
		public override int GetHashCode() { return key == null ? 0 : key.GetHashCode(); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool showCursor = true;
		public static bool lockCursor;
	}

	/// <summary>Prefs in memory; Save writes them to a file in the working folder that the next start reads back.</summary>
	public static class PlayerPrefs
	{
		const string File = "playerprefs.prefs";
		static readonly Dictionary<string, string> values = System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void Save() { System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "\t" + p.Value)); }
	}
}
