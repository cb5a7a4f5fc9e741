// Engine stand-in (not Unity): the frame loop, scenes, IMGUI, input and logging. Host is the host side
// that the example and the tests call: register and load scenes, run frames, click, hold a key, read
// what a frame drew and what was logged. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public record Drawn(string Kind, string Name, string Text, Rect Rect);

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static int? pending;
		internal static MonoBehaviour current;
		static float fixedLeft;

		public static readonly List<string> Log = new List<string>();
		public static readonly List<Drawn> Drawn = new List<Drawn>();
		public static Vector3? Click;
		public static KeyCode Key;
		public static bool Quit;
		public static IReadOnlyList<GameObject> Objects => objects;

		public static void Write(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		// Everything gone, kept objects and registered scenes too.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) Object.Destroy(g);
			scenes.Clear(); Log.Clear(); Drawn.Clear(); PlayerPrefs.DeleteAll();
			Time.timeScale = 1; AudioListener.volume = 1;
			pending = null; Click = null; Key = KeyCode.None; Quit = false;
		}

		public static void Register(string name, Action build) => scenes.Add((name, build));

		internal static void Request(int index, string what)
		{
			if (index < 0 || index >= scenes.Count) Write($"Error: scene '{what}' can't be loaded: it is not registered");
			else pending = index;
		}

		// Destroys what DontDestroyOnLoad did not keep, builds the scene, then wakes its scripts.
		public static void Load(int index)
		{
			foreach (GameObject g in objects.ToArray()) if (!g.kept) Object.Destroy(g);
			pending = null;
			Application.loadedLevel = index;
			Write($"Loaded level {index} ({scenes[index].name})");
			scenes[index].build();
			Wake();
		}

		static IEnumerable<MonoBehaviour> Live() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();

		static void Wake()
		{
			foreach (MonoBehaviour b in Live()) if (b && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
		}

		static void Call(MonoBehaviour b, string message, params object[] args)
		{
			try { b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args); }
			catch (TargetInvocationException e) { Write($"Error: {e.InnerException}"); }
		}

		static void Send(string message, IEnumerable<MonoBehaviour> to)
		{
			foreach (MonoBehaviour b in to)
				if (b && b.enabled && b.started && b.gameObject.activeInHierarchy) { current = b; Call(b, message); }
		}

		public static void Trigger(GameObject target, Collider other)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray()) Call(b, "OnTriggerEnter", other);
		}

		// One frame of 1/targetFrameRate seconds: Awake, Start, FixedUpdate per 0.02 s of scaled time, Update,
		// coroutines, LateUpdate, OnGUI (lowest GUI.depth first), then a requested scene load.
		public static void Frame()
		{
			Time.deltaTime = Time.timeScale / Application.targetFrameRate;
			Time.time += Time.deltaTime;
			Wake();
			foreach (MonoBehaviour b in Live()) if (b && b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
			for (fixedLeft += Time.deltaTime; fixedLeft >= 0.02f - 1e-5f; fixedLeft -= 0.02f) Send("FixedUpdate", Live());
			Send("Update", Live());
			foreach (Routine r in routines.ToArray()) if (!r.Step()) routines.Remove(r);
			Send("LateUpdate", Live());
			Drawn.Clear();
			GUI.matrix = Matrix4x4.identity;
			Send("OnGUI", Live().OrderBy(b => b.guiDepth));
			Click = null;
			Key = KeyCode.None;
			if (pending is int level) Load(level);
		}

		// Frames for that many seconds of unscaled time, at least one.
		public static void Run(float seconds)
		{
			float t = 0;
			do { t += 1f / Application.targetFrameRate; Frame(); } while (t < seconds - 1e-4f);
		}
	}

	public static class Application
	{
		public static int targetFrameRate = 60;
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) => Host.Request(index, index.ToString());
		public static void LoadLevel(string name) => Host.Request(Host.scenes.FindIndex(s => s.name == name), name);
		public static void OpenURL(string url) => Host.Write("OpenURL " + url);

		public static void Quit()
		{
			Host.Write("Quit");
			Host.Quit = true;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		internal static float time;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Write(message?.ToString());
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.Key == key;
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;

		// Set by the script whose OnGUI is running; the lower depth gets the click first.
		public static int depth { get => Host.current.guiDepth; set => Host.current.guiDepth = value; }

		// True once, for the first button that the host's click falls in.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = Draw("Button", style?.name, text, position);
			if (Host.Click is not Vector3 c || c.x < r.x || c.y < r.y || c.x >= r.x + r.width || c.y >= r.y + r.height) return false;
			Host.Click = null;
			return true;
		}

		public static void DrawTexture(Rect position, Texture2D image) => Draw("Texture", image?.name, "", position);
		public static void Label(Rect position, string text, GUIStyle style) => Draw("Label", style?.name, text, position);

		// Keeps what was drawn with its rect on the screen, as the current matrix puts it.
		static Rect Draw(string kind, string name, string text, Rect p)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(p.x, p.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(p.x + p.width, p.y + p.height, 0));
			Rect r = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
			Host.Drawn.Add(new Drawn(kind, name, text, r));
			return r;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() => $"{x:0.#},{y:0.#} {width:0.#}x{height:0.#}";
	}

	public struct Matrix4x4
	{
		Vector3 t, s;
		Quaternion r;
		public static readonly Matrix4x4 identity = TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { t = pos, r = q, s = s };
		public Vector3 MultiplyPoint(Vector3 p) => r * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t;
	}

	// Blank placeholders with a name.
	public class GUIStyle { public string name; }
	public class Texture2D : Object { }
}
