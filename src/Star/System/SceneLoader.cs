/*
 * Loads top-level scenes in Single mode and tracks additive loads and unloads of child UI scenes
 * by child ID, so callers can poll for completion. The expected order is AdditiveChildSceneAsync,
 * then polling IsCompleteAdditiveChildScene, then ActivationChildScene if activation was held
 * back. After that comes UnloadChildSceneAsync, then polling IsCompleteUnloadChildScene. A
 * top-level transition forgets all tracked operations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Star
{
	/// <summary>
	/// シーンの遷移と子シーンの加算ロード/アンロード.
	/// </summary>
	public class SceneLoader : SingletonMonoBehaviour<SceneLoader>
	{
		/// <summary>
		/// Holds at most one load operation per child ID; a new load for the same ID replaces the
		/// old entry.
		/// </summary>
		private Dictionary<SceneDefine.eChildSceneID, AsyncOperation> m_LoadOps = new Dictionary<SceneDefine.eChildSceneID, AsyncOperation>();
		private Dictionary<SceneDefine.eChildSceneID, AsyncOperation> m_UnloadOps = new Dictionary<SceneDefine.eChildSceneID, AsyncOperation>();

		public void TransitSceneAsync(SceneDefine.eSceneID sceneID)
		{
			// Single mode closes every open scene, child scenes included, so the tracked
			// operations no longer describe anything.
			m_LoadOps.Clear();
			m_UnloadOps.Clear();
			SceneManager.LoadSceneAsync(SceneDefine.SCENE_NAMES[sceneID], LoadSceneMode.Single);
		}

		// isWaitActivation : ActivationChildScene が呼ばれるまでシーンを有効にしない.
		public void AdditiveChildSceneAsync(SceneDefine.eChildSceneID childSceneID, bool isWaitActivation)
		{
			AsyncOperation op = SceneManager.LoadSceneAsync(SceneDefine.CHILD_SCENE_INFOS[childSceneID].m_SceneName, LoadSceneMode.Additive);
			op.allowSceneActivation = !isWaitActivation;
			m_LoadOps[childSceneID] = op;
			// Dropping a pending unload for this ID makes IsCompleteUnloadChildScene report true
			// for it again.
			m_UnloadOps.Remove(childSceneID);
		}

		public bool IsCompleteAdditiveChildScene(SceneDefine.eChildSceneID childSceneID)
		{
			AsyncOperation op;
			if (!m_LoadOps.TryGetValue(childSceneID, out op))
			{
				return false;
			}
			// With activation held back, Unity stops progress at 0.9 and isDone stays false, so
			// 0.9 counts as ready. For example, progress 0.9 with allowSceneActivation false
			// returns true, while progress 0.5 returns false.
			return op.isDone || (!op.allowSceneActivation && op.progress >= 0.9f);
		}

		public void ActivationChildScene(SceneDefine.eChildSceneID childSceneID)
		{
			AsyncOperation op;
			if (m_LoadOps.TryGetValue(childSceneID, out op))
			{
				op.allowSceneActivation = true;
			}
		}

		public void UnloadChildSceneAsync(SceneDefine.eChildSceneID childSceneID)
		{
			// Forgetting the load makes IsCompleteAdditiveChildScene return false for this ID from
			// now on.
			m_LoadOps.Remove(childSceneID);
			m_UnloadOps[childSceneID] = SceneManager.UnloadSceneAsync(SceneDefine.CHILD_SCENE_INFOS[childSceneID].m_SceneName);
		}

		public bool IsCompleteUnloadChildScene(SceneDefine.eChildSceneID childSceneID)
		{
			AsyncOperation op;
			// An ID that was never unloaded, or whose unload was replaced by a later load, counts
			// as complete. A null operation, which UnloadSceneAsync returns when no such scene is
			// loaded, also counts as complete.
			return !m_UnloadOps.TryGetValue(childSceneID, out op) || op == null || op.isDone;
		}
	}
}
