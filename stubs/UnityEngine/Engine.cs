// Stand-in for Unity's engine (UnityEngine): the frame loop, messages, coroutines, time, level
// loading, PlayerPrefs, input and the log, run headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<Object, float> destroys = new Dictionary<Object, float>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static List<T> Live<T>() {
			return objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		// Runs one frame of the given length, in Unity's order.
		public static void Frame(float seconds) {
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			GUI.drawn.Clear();
			foreach (MonoBehaviour m in Live<MonoBehaviour>())
				if (!m.started && m.isActiveAndEnabled) {
					m.started = true;
					Send(m, "Start");
				}
			Broadcast("Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in routines.ToArray()) {
				WaitForSeconds wait = r.Value.Current as WaitForSeconds;
				if (!r.Key || !r.Key.gameObject.active) routines.Remove(r);
				else if ((wait == null || Time.time >= wait.until) && !Safe(r.Value.MoveNext)) routines.Remove(r);
			}
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToArray()) {
				destroys.Remove(d.Key);
				Object.Destroy(d.Key);
			}
			foreach (Component c in Live<Component>()) c.Step(Time.deltaTime);
			Broadcast("OnGUI");
			Input.pressed = KeyCode.None;
			GUI.click = null;
			if (Application.pending != null) {
				foreach (GameObject o in objects.ToArray()) if (!o.transform.parent && !o.keep) Object.Destroy(o);
				Application.loadedLevelName = Application.pending;
				Application.pending = null;
			}
		}

		// For tests: empties the world and resets time.
		public static void Reset() {
			foreach (GameObject o in objects.ToArray()) Object.Destroy(o);
			destroys.Clear();
			routines.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Application.pending = null;
			Application.loadedLevelName = "";
		}

		internal static void Awake(GameObject o) {
			if (!o.active) return;
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray())
				if (!m.awoken && !m.destroyed) {
					m.awoken = true;
					Send(m, "Awake");
				}
			foreach (Transform child in o.transform.children.ToArray()) Awake(child.gameObject);
		}

		// To every started, active and enabled script.
		static void Broadcast(string message) {
			foreach (MonoBehaviour m in Live<MonoBehaviour>()) if (m.started && m.isActiveAndEnabled) Send(m, message);
		}

		// Messages are found by name, private or public, as Unity does.
		static void Send(MonoBehaviour m, string message) {
			MethodInfo method;
			if (!messages.TryGetValue((m.GetType(), message), out method))
				messages[(m.GetType(), message)] = method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			// An IEnumerator message such as Start is invoked, but its enumerator is dropped, so
			// its body never runs; Unity runs such a Start as a coroutine.
			if (method != null && !m.destroyed) Safe(() => method.Invoke(m, null) == null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (Safe(routine.MoveNext)) routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
		}

		// An exception in a script is logged and the frame goes on, as in Unity.
		static bool Safe(Func<bool> call) {
			try {
				return call();
			} catch (Exception e) {
				Debug.Log(e.InnerException ?? e);
				return false;
			}
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	// Waits scaled time, so a paused game (timeScale 0) holds it.
	public class WaitForSeconds {
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public static class Application {
		internal static string pending;
		public static string loadedLevelName { get; internal set; }

		// Scenes are not written: at the end of the frame the old level is emptied and the new one
		// starts empty.
		public static void LoadLevel(string name) { pending = name; }
		/// <summary>
		/// This only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
	}

	// Kept in one text file, so progress survives a restart.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file)) prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
				return prefs;
			}
		}

		static void Set(string key, string value) {
			Prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		static string Get(string key, string defaultValue) {
			string value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		/// <summary>
		/// Values are stored as text, so a key saved with SetString that does not hold an integer
		/// throws here; Unity keeps the types apart and returns the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return int.Parse(Get(key, defaultValue.ToString())); }
		public static float GetFloat(string key, float defaultValue) { return float.Parse(Get(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void DeleteAll() {
			prefs = new Dictionary<string, string>();
			File.Delete(file);
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		// The key handed to the stand-in for the next frame.
		public static KeyCode pressed;
		public static bool GetKeyDown(KeyCode key) { return pressed == key; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources {
		/// <summary>
		/// This does nothing; Unity's call unloads assets nothing refers to and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() {}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {}
	}
}
