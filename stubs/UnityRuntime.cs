// Stand-in for the Unity player's runtime (UnityEngine): time, input, saved prefs, level loading and the
// frame loop that calls the scripts' messages by name, as Unity does. The host feeds it input and frames.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public enum KeyCode { Escape, Z, X, C, V }

	// What the host pressed this frame; it is cleared after each frame
	public static class Input
	{
		public static Vector3 mousePosition;
		public static HashSet<string> keysDown = new HashSet<string>();
		public static bool mouseUp;

		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
		public static bool GetMouseButtonUp(int button) { return mouseUp; }
	}

	// Kept in one plain file, read on first use: a line a key, "i", "f" or "s", the key and the value, by tabs
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(file))
						foreach (string[] f in File.ReadAllLines(file).Select(l => l.Split('\t', 3)).Where(f => f.Length == 3))
							values[f[1]] = f[0] == "i" ? int.Parse(f[2]) : f[0] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : f[2];
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { values = new Dictionary<string, object>(); }

		public static void Save()
		{
			File.WriteAllLines(file, Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t"
				+ (kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value)));
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		// The scenes the host can build, by name
		public static Dictionary<string, System.Action> levels = new Dictionary<string, System.Action>();
		internal static string next;

		public static void LoadLevel(string name) { next = name; }
	}

	public static class Screen
	{
		public static bool fullScreen;
	}

	// The frame loop: Start before a behaviour's first Update, Update on active objects, messages by name
	public static class Engine
	{
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		public static void Reset()
		{
			GameObject.scene.Clear();
			Input.keysDown.Clear();
			Input.mouseUp = false;
			Input.mousePosition = new Vector3(0, 0, 0);
			Application.next = null;
			Random.source = new System.Random(0);
		}

		public static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.gameObject.active)
					Begin(b);
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.gameObject.active || !b.gameObject.components.Contains(b))
					continue;
				Begin(b);
				Call(b, "Update");
			}
			Input.keysDown.Clear();
			Input.mouseUp = false;
			if (Application.next != null)
			{
				string level = Application.next;
				Application.next = null;
				GameObject.scene.RemoveAll(g => !g.kept);
				Application.levels[level]();
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Begin(MonoBehaviour b)
		{
			if (b.started)
				return;
			b.started = true;
			Call(b, "Start");
		}

		// Calls the component's method of that name, public or not, if it has one
		public static void Call(Component c, string name)
		{
			System.Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (System.Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
