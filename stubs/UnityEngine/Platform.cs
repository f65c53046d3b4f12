// Stand-in for the Unity engine's platform services: Debug, Application, PlayerPrefs, Input, Resources,
// assets, camera, audio, rendering parts, WWW over real HTTP, Ping and the Android bridge (which prints).
// Settings: UNITY_DATA_PATH, UNITY_WEB_HOST, UNITY_INTERNET (none|lan|carrier), UNITY_PLATFORM.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, WindowsEditor, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum KeyCode { None, Escape, Space, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write(message); }
		/// <summary>
		/// Adds "Error: " to the text itself; Unity keeps the message as given and marks the entry
		/// as an error.
		/// </summary>
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(object message)
		{
			Engine.Log.Add(message + "");
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? "data").FullName; }
		}
		public static RuntimePlatform platform
		{
			get { RuntimePlatform p; return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out p) ? p : RuntimePlatform.LinuxPlayer; }
		}
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static NetworkReachability internetReachability
		{
			get
			{
				switch (Environment.GetEnvironmentVariable("UNITY_INTERNET"))
				{
					case "lan": return NetworkReachability.ReachableViaLocalAreaNetwork;
					case "carrier": return NetworkReachability.ReachableViaCarrierDataNetwork;
					default: return NetworkReachability.NotReachable;
				}
			}
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		/// <summary>
		/// Only logs; Unity's Quit ends the player, and only the editor ignores it.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
		public static void LoadLevel(int index) { Debug.Log("Application.LoadLevel " + index); Engine.nextScene = index; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
		}
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(values)); }
		/// <summary>
		/// Every set writes the file at once; Unity keeps changes in memory until Save or a normal
		/// quit.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }
		static object Get(string key, object defaultValue) { object v; return values.TryGetValue(key, out v) ? v : defaultValue; }

		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue) + ""; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Convert.ToInt32(Get(key, defaultValue)); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets the input of the next frame; it lasts that frame only.</summary>
	public static class Input
	{
		static HashSet<object> next = new HashSet<object>(), now = new HashSet<object>();
		static List<Touch> nextTouches = new List<Touch>(), touches = new List<Touch>();
		/// <summary>
		/// A plain field the host writes; in Unity it is a read-only property.
		/// </summary>
		public static Vector3 mousePosition;

		public static void SetMouseButtonDown(int button) { next.Add("down" + button); }
		public static void SetMouseButtonUp(int button) { next.Add("up" + button); }
		public static void SetKeyDown(KeyCode key) { next.Add(key); }
		public static void AddTouch(Touch touch) { nextTouches.Add(touch); }

		public static bool GetMouseButtonDown(int button) { return now.Contains("down" + button); }
		public static bool GetMouseButtonUp(int button) { return now.Contains("up" + button); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void NextFrame()
		{
			now = next; next = new HashSet<object>();
			touches = nextTouches; nextTouches = new List<Touch>();
		}
		internal static void EndFrame() { now.Clear(); touches.Clear(); }
		internal static void Clear() { next.Clear(); now.Clear(); nextTouches.Clear(); touches.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Resources
	{
		/// <summary>A file under Resources/ in the program's folder, by its path with or without its last extension.</summary>
		public static Object Load(string path)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources"), file = Path.Combine(root, path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			}
			if (file == null) return null;
			if (file.EndsWith(".png")) return new Texture2D(File.ReadAllBytes(file)) { name = path };
			return new TextAsset(File.ReadAllText(file)) { name = path };
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Texture2D : Object
	{
		byte[] png;
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; png = new byte[0]; }
		internal Texture2D(byte[] png)
		{
			this.png = png;
			width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
			height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
		}
		/// <summary>
		/// A texture made from a width and height gives an empty array here; Unity encodes its
		/// pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return png; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// The pivot is dropped here; Unity keeps it on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	/// <summary>A real HTTP request; UNITY_WEB_HOST replaces the scheme and host of the URL, and without it
	/// nothing is sent and the request fails. Reading isDone waits for the answer.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;
		string failure;

		public WWW(string url, WWWForm form = null)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_WEB_HOST");
			if (string.IsNullOrEmpty(host)) { request = Task.FromResult(""); failure = "Cannot resolve destination host"; return; }
			string target = host.TrimEnd('/') + new Uri(url).PathAndQuery;
			request = Send(target, form);
		}

		async Task<string> Send(string url, WWWForm form)
		{
			try
			{
				var answer = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				if (!answer.IsSuccessStatusCode) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				return await answer.Content.ReadAsStringAsync();
			}
			catch (Exception e) { failure = e.Message; return ""; }
		}

		public bool isDone { get { return request.Wait(TimeSpan.FromSeconds(15)); } }
		public string text { get { return isDone ? request.Result : ""; } }
		public string error { get { return isDone ? failure : "timeout"; } }
	}

	/// <summary>Sends nothing: done at once when the internet setting says reachable, never otherwise.</summary>
	public class Ping
	{
		public Ping(string address) { ip = address; isDone = Application.internetReachability != NetworkReachability.NotReachable; }
		public string ip;
		public bool isDone;
	}

	/// <summary>The Android bridge: prints each call; java.io.File's exists looks at the file.</summary>
	public class AndroidJavaObject
	{
		readonly string className;
		readonly object[] args;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; Print("new", args); }
		void Print(string method, object[] args) { Debug.Log("Android " + className + "." + method + "(" + string.Join(", ", args) + ")"); }
		public void Call(string method, params object[] args) { Print(method, args); }
		public T Call<T>(string method, params object[] args)
		{
			Print(method, args);
			if (className == "java.io.File" && method == "exists") return (T)(object)File.Exists((string)this.args[0]);
			return Result<T>(className + "." + method);
		}
		public T GetStatic<T>(string field) { return Result<T>(className + "." + field); }
		public T CallStatic<T>(string method, params object[] args) { Print(method, args); return Result<T>(className + "." + method); }
		static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			return typeof(T) == typeof(string) ? (T)(object)name : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, settable sizes; Unity's are read-only and come from the display.
		/// </summary>
		public static int width = 720, height = 1280;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5;
		public static Camera main { get { return Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var d = p - transform.position;
			// z is always 0 here; Unity gives the distance from the camera in world units.
			return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, 0);
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool mute, loop, isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public class Material
	{
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color color) { colors[name] = color; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		public string lastTrigger;
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };
		public static int NameToLayer(string name)
		{
			// An unknown name is added as a new layer here; Unity returns -1 for a name it does
			// not define.
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
	}
}
