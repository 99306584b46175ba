using UnityEngine;
using UnityEngine.SceneManagement;

namespace Star
{
	public static class UIUtility
	{
		/// <summary>
		/// 子シーンの画面コンポーネントを取得. シーンが有効になるまでは null.
		/// </summary>
		public static T GetMenuComponent<T>(string sceneName) where T : Component
		{
			Scene scene = SceneManager.GetSceneByName(sceneName);
			if (!scene.isLoaded)
			{
				return null;
			}
			foreach (GameObject root in scene.GetRootGameObjects())
			{
				T comp = root.GetComponentInChildren<T>(true);
				if (comp != null)
				{
					return comp;
				}
			}
			return null;
		}
	}
}
