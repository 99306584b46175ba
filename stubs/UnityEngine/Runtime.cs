// Stand-in for the Unity engine's runtime services: Debug (printed), Time (fixed step), Screen,
// Input (queued only by the host or a test through Player), Application, PlayerPrefs (kept in a file),
// SystemInfo and Profiler.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		private static void Write(LogType type, string message)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			Application.RaiseLog(message, type);
		}

		public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null"); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null"); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null"); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
		public static void Break() { Write(LogType.Warning, "Debug.Break"); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message?.ToString()); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Player.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return Player.FrameTime; } }
		public static float timeScale { get; set; } = 1f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			time += deltaTime;
			unscaledTime += Player.FrameTime;
			frameCount++;
		}

		internal static void ResetTime()
		{
			time = 0f;
			unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; private set; } = 1334;
		public static int height { get; private set; } = 750;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static float dpi { get { return 326f; } }
		public static int sleepTimeout { get; set; }

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, A = 97, Mouse0 = 323 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		private static readonly List<object> s_Queued = new List<object>();
		private static readonly List<KeyCode> s_Keys = new List<KeyCode>();
		private static readonly List<Touch> s_Touches = new List<Touch>();

		internal static void Queue(Vector2? tap, KeyCode? key)
		{
			if (tap.HasValue) s_Queued.Add(tap.Value);
			if (key.HasValue) s_Queued.Add(key.Value);
		}

		// What was queued for this frame becomes this frame's input.
		internal static void BeginFrame()
		{
			s_Keys.Clear();
			s_Touches.Clear();
			foreach (object o in s_Queued) {
				if (o is KeyCode k) s_Keys.Add(k);
				else if (o is Vector2 p) {
					s_Touches.Add(new Touch { position = p, phase = TouchPhase.Began, tapCount = 1 });
					mousePosition = p;
				}
			}
			s_Queued.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Keys.Contains(key); }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touches.Count > 0; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Touches.Count > 0; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Touches.Count > 0; }
		public static bool multiTouchEnabled { get; set; }
	}

	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { Japanese = 22, English = 10 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static bool isQuitting { get; private set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0.0"; } }
		public static int targetFrameRate { get; set; } = 30;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		// Where the game keeps its files: $STAR_DATA_PATH, else a folder beside the program.
		public static string persistentDataPath
		{
			get {
				string dir = Environment.GetEnvironmentVariable("STAR_DATA_PATH");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string temporaryCachePath { get { return persistentDataPath; } }

		public static void Quit() { isQuitting = true; }

		internal static void ResetQuit() { isQuitting = false; }

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		internal static void RaiseLog(string message, LogType type) { logMessageReceived?.Invoke(message, string.Empty, type); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_Values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, object> Values
		{
			get {
				if (s_Values == null) {
					s_Values = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
						: new Dictionary<string, object>();
				}
				return s_Values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = (long)value; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) ? System.Convert.ToInt32(v) : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = (double)value; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) ? System.Convert.ToSingle(v) : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) ? System.Convert.ToString(v) : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }

		// Forget what was read, so the next read comes from the file again.
		internal static void Reload() { s_Values = null; }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "Linux"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
		public static long usedHeapSizeLong { get { return GC.GetTotalMemory(false); } }
		public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
		public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static long GetTotalAllocatedMemory() { return GC.GetTotalAllocatedBytes(); }
		public static long GetTotalReservedMemory() { return GC.GetGCMemoryInfo().TotalCommittedBytes; }
		public static long GetTotalUnusedReservedMemory() { return Math.Max(0, GC.GetGCMemoryInfo().TotalCommittedBytes - GC.GetGCMemoryInfo().HeapSizeBytes); }
		public static void BeginSample(string name) { }
		public static void EndSample() { }
	}
}
