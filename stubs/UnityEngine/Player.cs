// Stand-in for the Unity player loop: one call runs one frame (fixed step of 1/30 s), so runs repeat
// exactly. The host and the tests call Player.RunFrame; taps and keys come only through QueueTap/QueueKey.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<Object> s_DestroyQueue = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool Building;
		internal static event Action FrameStep;

		public const float FrameTime = 1f / 30f;

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return s_Objects.Where(g => !g.m_Destroyed && g.RootScene != null).ToArray();
		}

		/// <summary>Runs one frame: input, async loads, Start, Update, LateUpdate, then the destroys queued.</summary>
		public static void RunFrame()
		{
			Input.BeginFrame();
			FrameStep?.Invoke();
			var behaviours = ActiveBehaviours();
			foreach (Behaviour b in behaviours) {
				if (!b.m_Started && Live(b)) { b.m_Started = true; Call(b, "Start"); }
			}
			foreach (Behaviour b in behaviours) if (b.m_Started && Live(b)) Call(b, "Update");
			foreach (Behaviour b in ActiveBehaviours()) if (b.m_Started && Live(b)) Call(b, "LateUpdate");
			FlushDestroy();
			Time.Advance();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) RunFrame();
		}

		/// <summary>A touch at (x, y) for the next frame.</summary>
		public static void QueueTap(float x, float y) { Input.Queue(new Vector2(x, y), null); }

		/// <summary>A key press for the next frame.</summary>
		public static void QueueKey(KeyCode key) { Input.Queue(null, key); }

		/// <summary>Destroys every object and scene and sets time back to zero (a fresh player).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) DestroyNow(go);
			s_Objects.Clear();
			s_DestroyQueue.Clear();
			SceneManagement.SceneManager.ResetScenes();
			Time.ResetTime();
			Input.BeginFrame();
			Screen.SetResolution(1334, 750, true);
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			// Unity seeds Random differently on each run, but this stub sets the seed to 0 on
			// every Reset.
			Random.InitState(0);
			Application.ResetQuit();
		}

		private static bool Live(Behaviour b) { return !b.m_Destroyed && b.isActiveAndEnabled; }

		private static List<Behaviour> ActiveBehaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray()) {
					if (c is Behaviour b && b.m_Awoken && b.enabled && !b.m_Destroyed) list.Add(b);
				}
			}
			return list;
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || b.m_Destroyed) return;
			if (!b.m_Awoken) {
				b.m_Awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Call(object target, string method)
		{
			MethodInfo m = Find(target.GetType(), method);
			if (m == null) return;
			try {
				// A Start or other message declared as IEnumerator returns an iterator that is
				// dropped here, so its body never runs, whereas Unity starts it as a coroutine.
				m.Invoke(target, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		private static MethodInfo Find(Type type, string method)
		{
			if (s_Methods.TryGetValue((type, method), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			s_Methods[(type, method)] = found;
			return found;
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
		}

		private static void FlushDestroy()
		{
			while (s_DestroyQueue.Count > 0) {
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_Components.ToArray()) {
					if (c is Behaviour b && b.m_Awoken) {
						if (active && b.enabled) Call(b, "OnDisable");
						Call(b, "OnDestroy");
					}
					c.m_Destroyed = true;
				}
				go.m_Destroyed = true;
				go.transform.SetParent(null, false);
				s_Objects.Remove(go);
			} else if (obj is Component c) {
				// Destroying a Transform is silently ignored here, whereas Unity logs an error and
				// leaves the Transform in place.
				if (c is Transform) return;
				if (c is Behaviour b && b.m_Awoken) {
					if (b.isActiveAndEnabled) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
			} else {
				obj.m_Destroyed = true;
			}
		}
	}
}
