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
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
		/// <summary>
		/// Only logs a warning; Unity pauses the Editor here.
		/// </summary>
		public static void Break() { Write(LogType.Warning, "Debug.Break"); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message?.ToString()); }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed frame length scaled by timeScale, not the measured frame time Unity gives.
		/// </summary>
		public static float deltaTime { get { return Player.FrameTime * timeScale; } }
		public static float timeScale { get; set; } = 1f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Counts stepped frames, not wall-clock time as in Unity.
		/// </summary>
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
		public Vector2 position { get; set; }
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
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touches.Count > 0; }
	}



	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		// The game is the Android build (its Escape key is the device's back key).
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static bool isQuitting { get; private set; }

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


		/// <summary>
		/// Only sets isQuitting; the program is not closed, unlike Unity.
		/// </summary>
		public static void Quit() { isQuitting = true; }

		internal static void ResetQuit() { isQuitting = false; }


		/// <summary>
		/// Passes an empty stack trace, where Unity hands listeners the call stack.
		/// </summary>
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

		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) ? System.Convert.ToString(v) : defaultValue; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		/// <summary>
		/// Only this writes the file; Unity also saves PlayerPrefs when the application quits.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		/// <summary>
		/// Always 0 here; Unity reports the graphics card's memory in megabytes.
		/// </summary>
		public static int graphicsMemorySize { get { return 0; } }
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
		public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
		public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static long GetTotalAllocatedMemory() { return GC.GetTotalAllocatedBytes(); }
		public static long GetTotalReservedMemory() { return GC.GetGCMemoryInfo().TotalCommittedBytes; }
		public static long GetTotalUnusedReservedMemory() { return Math.Max(0, GC.GetGCMemoryInfo().TotalCommittedBytes - GC.GetGCMemoryInfo().HeapSizeBytes); }
	}
}
