// Stand-in of the engine's (UnityEngine) services and plain components: Time, Debug, Input,
// Screen, Application, SystemInfo, Resources, PlayerPrefs, WWW/WWWForm, Camera, AudioSource,
// AudioClip, Animator, SpriteRenderer, ParticleSystem, Collider2D, Rigidbody2D and the enums the
// scripts use. Not the real engine: no rendering, audio or physics; HTTP is real.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Time.fixedDeltaTime returns the frame step here, unlike Unity, where it is a separate
	/// settable fixed step of 0.02 seconds by default.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get { return Engine.DeltaTime; } }
		public static float fixedDeltaTime { get { return Engine.DeltaTime; } }
		public static float time { get { return Engine.Time; } }
		public static int frameCount { get { return (int)Engine.Frame; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Logs only when the host's verbose flag is set, while Unity always logs.
		/// </summary>
		public static void Log(object message) { if (Engine.Verbose) Engine.Print("[log] " + message); }
		public static void LogWarning(object message) { if (Engine.Verbose) Engine.Print("[warning] " + message); }
		public static void LogError(object message) { if (Engine.Verbose) Engine.Print("[error] " + message); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
	}

	// State set by the host for one frame (StandIn.Engine.PressKey / Touch / Click).
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<int> mouseDown = new HashSet<int>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
		internal static void ClearFrame() { keysDown.Clear(); touches.Clear(); mouseDown.Clear(); }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 x 800, unlike Unity, which reports the actual screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		/// <summary>
		/// Only prints the URL, and Quit only prints and raises a flag, while Unity opens the URL
		/// and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("[open] " + url); }
		public static void Quit() { Engine.Print("[quit]"); Engine.QuitRequested = true; }
		public static string persistentDataPath { get { return Engine.DataPath; } }
		/// <summary>
		/// The platform is always Android and isEditor is always false, whatever machine runs the
		/// stub.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		// The machine's UI language (LANG): its neutral culture's English name, first word ("Norwegian Bokmål").
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				while (!c.IsNeutralCulture && !Equals(c.Parent, CultureInfo.InvariantCulture)) c = c.Parent;
				SystemLanguage l;
				string first = c.EnglishName.Split(' ', '(')[0];
				return c.IsNeutralCulture && Enum.TryParse(first, out l) ? l : SystemLanguage.Unknown;
			}
		}
		public static bool isEditor { get { return false; } }
	}

	public static class SystemInfo
	{
		// One identifier per data folder: each folder is one device.
		public static string deviceUniqueIdentifier
		{
			get
			{
				// Kept in a file in the data folder, while Unity reads the identifier from the
				// device.
				string file = Path.Combine(Engine.DataPath, "device-id.txt");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				string id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, id);
				return id;
			}
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

		// Resources/<name>.prefab next to the game assembly; the prefab is not part of the scene.
		public static Object Load(string path)
		{
			GameObject prefab;
			if (cache.TryGetValue(path, out prefab)) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			if (!File.Exists(file)) return null;
			prefab = StandIn.Tree.Parse(File.ReadAllText(file), true, file);
			prefab.name = Path.GetFileName(path);
			cache[path] = prefab;
			return prefab;
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o == null || type.IsInstanceOfType(o)) return o;
			return ((GameObject)o).GetComponent(type);
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}

	// Kept in a file under persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Each Set or Delete writes the file at once, while Unity writes only on Save or when the
		/// player quits.
		/// </summary>
		static readonly PrefsFile file = new PrefsFile("playerprefs.txt", null);
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = file.Get(key); int i; return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { file.Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return file.Get(key) ?? defaultValue; }
		public static void SetString(string key, string value) { file.Set(key, value ?? ""); }
		public static bool HasKey(string key) { return file.Get(key) != null; }
		public static void DeleteKey(string key) { file.Delete(key); }
		public static void DeleteAll() { file.DeleteAll(); }
		public static void Save() { file.Write(); }
	}

	// A key/value file in the data folder; values optionally passed through an encoding.
	internal sealed class PrefsFile
	{
		readonly string fileName;
		readonly Func<string, string, string> encode, decode;
		Dictionary<string, string> values;
		string loadedFrom;

		public PrefsFile(string fileName, Func<string, string, string>[] codec)
		{
			this.fileName = fileName;
			if (codec != null) { encode = codec[0]; decode = codec[1]; }
		}
		string PathNow { get { return Path.Combine(Engine.DataPath, fileName); } }

		Dictionary<string, string> Values
		{
			get
			{
				string p = PathNow;
				if (values != null && loadedFrom == p) return values;
				values = new Dictionary<string, string>();
				loadedFrom = p;
				if (File.Exists(p))
					foreach (string line in File.ReadAllLines(p))
					{
						int tab = line.IndexOf('\t');
						if (tab <= 0) continue;
						string key = Unescape(line.Substring(0, tab));
						string val = Unescape(line.Substring(tab + 1));
						values[key] = decode == null ? val : decode(key, val);
					}
				return values;
			}
		}
		public string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		public void Set(string key, string value) { Values[key] = value; Write(); }
		public void Delete(string key) { if (Values.Remove(key)) Write(); }
		public void DeleteAll() { Values.Clear(); Write(); }
		public void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values)
				sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(encode == null ? kv.Value : encode(kv.Key, kv.Value))).Append('\n');
			File.WriteAllText(PathNow, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
	}

	// A real HTTP request started in the constructor.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		const int MaxWaitMs = 15000;

		readonly Task task;
		string body = "", failure;

		public WWW(string url) { this.url = url; task = Run(() => client.GetAsync(url)); }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			FormUrlEncodedContent content = new FormUrlEncodedContent(form == null ? new List<KeyValuePair<string, string>>() : form.fields);
			task = Run(() => client.PostAsync(url, content));
		}

		public string url { get; private set; }

		async Task Run(Func<Task<HttpResponseMessage>> send)
		{
			try
			{
				using (HttpResponseMessage r = await send().ConfigureAwait(false))
				{
					body = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (TaskCanceledException) { failure = "Request timeout"; }
			catch (Exception e) { failure = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}

		internal void WaitDone()
		{
			if (!task.Wait(MaxWaitMs) && failure == null) failure = "Request timeout";
		}

		public bool isDone { get { return task.IsCompleted || failure == "Request timeout"; } }
		/// <summary>
		/// text and error block for up to 15 seconds while the request runs, unlike Unity, where
		/// reading them does not wait.
		/// </summary>
		public string text { get { WaitDone(); return body ?? ""; } }
		public string error { get { WaitDone(); return failure; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
		/// <summary>
		/// Only ever 0 or 1, while Unity reports partial progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// Empty here, while Unity's Dispose aborts an unfinished request.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return System.Net.WebUtility.UrlDecode(s); }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first camera in the scene.
		public static Camera main
		{
			get
			{
				// Returns the first active camera in scene order, whatever its tag, while Unity's
				// main is the first enabled camera tagged MainCamera.
				foreach (GameObject go in Engine.SceneOrder())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

		// Orthographic, screen 1280 x 800: pixel (640, 400) is the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Ignores p.z, the rect and the orthographic flag and returns z 0, while Unity's
			// orthographic result lies p.z in front of the camera.
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, 0f);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void PlayOneShot(AudioClip clip) { Engine.Print("[sound] " + clip.name); }
		/// <summary>
		/// Does nothing, not even the print that the one-argument form makes, and neither form
		/// plays any sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}
	public sealed class BoxCollider2D : Collider2D { }
	public sealed class CircleCollider2D : Collider2D { }

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1f;
	}
}
