// Stand-in for the Unity engine (not the engine itself): the frame loop, time, touches and keys,
// stored preferences, resources, scene loading, and what the phone does (URLs, movies) as lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The loop that the engine runs; the example (the player) calls Frame.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();

		/// <summary>
		/// Input phases, Start of new behaviours, Update, physics, LateUpdate, due Invokes, due
		/// Destroys, a pending level load; then time moves on by 1/60 s.
		/// </summary>
		public static void Frame()
		{
			Time.deltaTime = Time.smoothDeltaTime = 1f / 60;
			Input.Advance();
			Call("Start", true);
			Call("Update");
			Physics.Step();
			Call("LateUpdate");
			foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (!i.behaviour.destroyed) i.behaviour.Send(i.method);
			}
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.target);
			}
			if (Application.level != null)
			{
				string level = Application.level;
				Application.level = null;
				foreach (GameObject g in objects.Where(g => !g.kept).ToList())
					DestroyNow(g);
				Application.levelBuilder(level);
			}
			Input.keysUp.Clear();
			Time.time += Time.deltaTime;
		}

		static void Call(string message, bool start = false)
		{
			foreach (GameObject g in objects.ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					if (!b.destroyed && b.enabled && g.active && b.started != start)
					{
						b.started = true;
						b.Send(message);
					}
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform)
				DestroyNow(child.gameObject);
			if (g.active)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
					b.Send("OnDisable");
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			g.transform.parent = null;
			objects.Remove(g);
		}

		/// <summary>
		/// Takes a template out of the scene: it does not run until instantiated.
		/// </summary>
		public static void Prefab(GameObject template)
		{
			objects.Remove(template);
			foreach (Transform child in template.transform)
				Prefab(child.gameObject);
		}

		/// <summary>
		/// Ends every object, kept or not, and starts time, input and preferences afresh.
		/// </summary>
		public static void Reset()
		{
			objects.ToList().ForEach(DestroyNow);
			invokes.Clear();
			destroys.Clear();
			Application.level = null;
			Application.hasQuit = false;
			Time.time = 0;
			// Lifted fingers end in one frame and are gone in the next.
			Array.Clear(Input.fingers, 0, 5);
			Input.Advance();
			Input.Advance();
			PlayerPrefs.DeleteAll();
		}
	}

	public static class Time
	{
		public static float time, deltaTime, smoothDeltaTime;
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>
		/// Where each of five fingers is on the screen now (null: lifted), as the player sets it.
		/// </summary>
		public static readonly Vector2?[] fingers = new Vector2?[5];
		public static readonly List<KeyCode> keysUp = new List<KeyCode>();
		public static Touch[] touches = new Touch[0];
		static readonly Vector2?[] felt = new Vector2?[5];

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		internal static void Advance()
		{
			List<Touch> list = new List<Touch>();
			for (int f = 0; f < 5; f++)
			{
				Vector2? now = fingers[f], before = felt[f];
				felt[f] = now;
				if (now == null && before == null) continue;
				Touch t = new Touch { fingerId = f, position = (now ?? before).Value };
				if (before == null) t.phase = TouchPhase.Began;
				else if (now == null) t.phase = TouchPhase.Ended;
				else
				{
					t.deltaPosition = now.Value - before.Value;
					t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				list.Add(t);
			}
			touches = list.ToArray();
		}
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public static class Application
	{
		public static bool isPlaying = true;
		public static bool hasQuit;
		/// <summary>
		/// Builds the scene of that name: the player's part.
		/// </summary>
		public static Action<string> levelBuilder;
		internal static string level;

		public static void LoadLevelAsync(string name) { level = name; }
		public static void OpenURL(string url) { Console.WriteLine("open: " + url); }

		public static void Quit()
		{
			Console.WriteLine("quit");
			hasQuit = true;
		}
	}

	public static class iPhoneUtils
	{
		public static void PlayMovieURL(string path, Color bgColor) { Console.WriteLine("movie: " + path); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// Reads Resources/NAME.* beside the built assembly.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");
			string file = Directory.GetFiles(dir, path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { text = File.ReadAllText(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
