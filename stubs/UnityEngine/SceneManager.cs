// Stand-in for UnityEngine.SceneManagement: a scene is built by name as one root object named after
// it, carrying the game's MonoBehaviour of that simple name if there is one (no scene files here).
// Null serialized Component/GameObject fields get fresh child objects (what the scene asset holds);
// values the code reads that this cannot give come from Resources/Scenes/<name>.json (SceneBuilder).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal class SceneData
	{
		public string name;
		public int handle;
		public bool isLoaded;
	}

	public struct Scene
	{
		internal readonly SceneData m_Data;

		internal Scene(SceneData data) { m_Data = data; }

		public string name { get { return m_Data?.name; } }
		public bool isLoaded { get { return m_Data != null && m_Data.isLoaded; } }
		public bool IsValid() { return m_Data != null; }

		public GameObject[] GetRootGameObjects()
		{
			SceneData d = m_Data;
			return Player.SceneObjects().Where(g => g.transform.parent == null && g.m_Scene == d).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
		public override bool Equals(object o) { return o is Scene s && s.m_Data == m_Data; }
		public override int GetHashCode() { return m_Data == null ? 0 : m_Data.handle; }
	}

	public static class SceneManager
	{
		private static readonly List<SceneData> s_Scenes = new List<SceneData>();
		private static readonly List<Action> s_Pending = new List<Action>();
		private static int s_NextHandle = 1;
		private static SceneData s_Active;

		internal static readonly SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		static SceneManager()
		{
			Player.FrameStep += Step;
			ResetScenes();
		}

		internal static SceneData ActiveSceneData { get { return s_Active; } }

		internal static void ResetScenes()
		{
			s_Scenes.Clear();
			s_Pending.Clear();
			s_Active = new SceneData { name = "Start", handle = s_NextHandle++, isLoaded = true };
			s_Scenes.Add(s_Active);
		}

		public static int sceneCount { get { return s_Scenes.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(s_Scenes[index]); }
		public static Scene GetSceneByName(string name) { return new Scene(s_Scenes.FirstOrDefault(s => s.name == name)); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			s_Active = scene.m_Data;
			return true;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		/// <summary>
		/// Unity finishes a LoadScene in the next frame, but this stub unloads the old scenes and
		/// builds the new one within the call.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(sceneName, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		// The scene is built in a later frame, once allowSceneActivation is true.
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			Action step = null;
			step = () => {
				if (!op.allowSceneActivation) { op.progress = 0.9f; return; }
				s_Pending.Remove(step);
				Load(sceneName, mode);
				op.Complete();
			};
			s_Pending.Add(step);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

		/// <summary>
		/// Unity refuses to unload the only loaded scene, but here it is unloaded and the active
		/// scene becomes null.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var op = new AsyncOperation();
			if (!scene.IsValid()) return null;
			Action step = null;
			step = () => {
				s_Pending.Remove(step);
				Unload(scene.m_Data);
				op.Complete();
			};
			s_Pending.Add(step);
			return op;
		}

		private static void Step()
		{
			foreach (Action a in s_Pending.ToArray()) a();
		}

		private static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) {
				foreach (SceneData s in s_Scenes.ToArray()) Unload(s);
			}
			var data = new SceneData { name = sceneName, handle = s_NextHandle++, isLoaded = true };
			s_Scenes.Add(data);
			if (mode == LoadSceneMode.Single || s_Active == null) s_Active = data;
			SceneBuilder.BuildScene(sceneName, data);
			sceneLoaded?.Invoke(new Scene(data), mode);
		}

		private static void Unload(SceneData data)
		{
			foreach (GameObject go in new Scene(data).GetRootGameObjects()) Player.DestroyNow(go);
			data.isLoaded = false;
			s_Scenes.Remove(data);
			if (s_Active == data) s_Active = s_Scenes.LastOrDefault();
			sceneUnloaded?.Invoke(new Scene(data));
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get; private set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			progress = 1f;
			isDone = true;
			completed?.Invoke(this);
		}
	}
}
