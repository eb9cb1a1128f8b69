// Stand-in for the game engine's runtime services (UnityEngine): Time, Input, Application, Screen,
// SystemInfo, PlayerPrefs kept in a file, Resources giving blank placeholders, coroutine yields, the
// inspector attributes, and the Android bridge of a device that is not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = Engine.FrameTime;
		public static float time;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup;
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public enum KeyCode { None, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, LeftControl, Space, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		// host: set by the player program or a test
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool multiTouchEnabled;
		public static List<Touch> touchList = new List<Touch>();

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static bool GetMouseButtonDown(int b) { return buttons.Contains(b) && !lastButtons.Contains(b); }
		public static bool GetMouseButtonUp(int b) { return !buttons.Contains(b) && lastButtons.Contains(b); }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k) && !lastKeys.Contains(k); }

		// host
		public static void SetMouseButton(int b, bool down) { if (down) buttons.Add(b); else buttons.Remove(b); }
		public static void SetKey(KeyCode k, bool down) { if (down) keys.Add(k); else keys.Remove(k); }

		internal static void EndFrame()
		{
			lastButtons.Clear(); lastButtons.UnionWith(buttons);
			lastKeys.Clear(); lastKeys.UnionWith(keys);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				if (t.phase == TouchPhase.Began) { t.phase = TouchPhase.Stationary; touchList[i] = t; }
			}
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
		}

		internal static void Clear()
		{
			buttons.Clear(); lastButtons.Clear(); keys.Clear(); lastKeys.Clear(); touchList.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese, English, French, German, Hungarian, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Turkish, Unknown }

	public static class Application
	{
		public static int loadedLevel;
		public static bool isPlaying = true;
		public static bool isEditor = false;
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		// the services the game reaches are stand-ins on this machine
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static event Action Quitting;
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void OpenURL(string url) { Console.WriteLine("[engine] OpenURL " + url + " (no browser here)"); }
		public static void Quit() { Console.WriteLine("[engine] Quit"); if (Quitting != null) Quitting(); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320f;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static bool supportsRenderTextures { get { return true; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				if (!string.IsNullOrEmpty(path)) return path;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "motorbike-traffic-game", "playerprefs.json");
			}
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		internal static void Reload() { values = null; }

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Each set writes the whole file at once in this stub, unlike Unity, which keeps
			// changes in memory until Save is called or the application quits.
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			// In this stub any stored number is read back as an int, a float value being cut
			// toward zero, unlike Unity, which keeps ints and floats apart.
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Engine.Load(path, typeof(T)); }
		public static Object Load(string path, Type type) { return Engine.Load(path, type); }
		public static Object Load(string path) { return Engine.Load(path, typeof(Object)); }
		public static void UnloadUnusedAssets() { }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// no network is reached: a request ends at once with an error
	public class WWW : IDisposable
	{
		public string url;
		public WWW(string url) { this.url = url; }
		public bool isDone { get { return true; } }
		public string error { get { return "no network here"; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public void Dispose() { }
	}

	// the Android bridge: no device here, so every call answers a blank value
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return Blank<T>(); }
		public void Call(string method, params object[] args) { }
		public T Get<T>(string field) { return Blank<T>(); }
		public T GetStatic<T>(string field) { return Blank<T>(); }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute
	{
		public SpaceAttribute() { }
		public SpaceAttribute(float height) { }
	}
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
