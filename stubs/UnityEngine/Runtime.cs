// Stand-in for the Unity engine (not Unity's code): application, saved settings, resources, time,
// console, input, GUI buttons and web requests. Fields that Unity fills from the device are set by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, WindowsEditor, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>The build index of the loaded scene, set by the host when it builds one.</summary>
		public static int loadedLevel;
		/// <summary>Stand-in's own: the scene last asked for, a build index or a name, for the host to build.</summary>
		public static string requestedScene;

		public static bool isMobilePlatform {
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		public static void LoadLevel(int index) { requestedScene = index.ToString(); }
		public static void LoadLevelAsync(int index) { requestedScene = index.ToString(); }
		public static void LoadLevelAsync(string name) { requestedScene = name; }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out var v) && v is float f ? f : 0; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources {
		/// <summary>Loads from the Resources folder beside the assemblies: a .txt file as a TextAsset, any other as an AudioClip.</summary>
		public static Object Load(string name) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (Path.GetExtension(file) == ".txt") return new TextAsset { name = name, text = File.ReadAllText(file) };
			return new AudioClip { name = name };
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public enum TouchPhase { Began, Ended, Canceled }
	public struct Touch { public TouchPhase phase; }
	public enum KeyCode { A, C, Q, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Input {
		public static Touch[] touches = new Touch[0];
		/// <summary>Stand-in's own: the keys the host holds down.</summary>
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
	}

	public static class GUI {
		/// <summary>Stand-in's own: the label of the button the host clicks in this frame.</summary>
		public static string clicked;
		public static bool Button(Rect position, string text) { return text == clicked; }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm {
		public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>Sends nothing: the game's stats server is not rebuilt. Each request is kept in requests and done at once.</summary>
	public class WWW : IDisposable {
		public static List<WWW> requests = new List<WWW>();
		public string url;
		public WWWForm form;
		public WWW(string url, WWWForm form) {
			this.url = url;
			this.form = form;
			requests.Add(this);
		}
		public void Dispose() { }
	}

	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
}
