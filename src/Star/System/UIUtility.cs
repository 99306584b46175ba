/*
 * Static helpers for UI code: find a component in a loaded scene, format gold with thousands
 * separators, and test whether a screen point lies over an active UI graphic.
 */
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
			// Returns null until the scene is loaded, so callers poll; TrainingState_Init does
			// this in SetupUI.
			if (!scene.isLoaded)
			{
				return null;
			}
			foreach (GameObject root in scene.GetRootGameObjects())
			{
				// Searches the roots in order and includes inactive children; the first match
				// wins.
				T comp = root.GetComponentInChildren<T>(true);
				if (comp != null)
				{
					return comp;
				}
			}
			return null;
		}

		/// <summary>
		/// 所持金の表示 (3桁区切り).
		/// </summary>
		public static string GoldValueToString(long gold)
		{
			// For example, 1234567 becomes "1,234,567" in every culture.
			return gold.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 画面上の位置がUIの上か. 表示中のUI部品の矩形に入っていれば true.
		/// </summary>
		public static bool CheckPointOverUI(Vector2 screenPos)
		{
			foreach (UnityEngine.UI.Graphic graphic in Object.FindObjectsOfType<UnityEngine.UI.Graphic>())
			{
				RectTransform rt = graphic.transform as RectTransform;
				if (rt == null || !graphic.isActiveAndEnabled)
				{
					continue;
				}
				Rect r = rt.rect;
				Vector3 s = rt.lossyScale;	// キャンバスや親のスケールを掛けた画面上の大きさ.
				// The local rect is relative to the pivot and scaled to screen size. For example,
				// position.x 300, r.x -50, width 100 and scale 2 give a span from 200 to 400.
				if (new Rect(rt.position.x + r.x * s.x, rt.position.y + r.y * s.y, r.width * s.x, r.height * s.y).Contains(screenPos))
				{
					return true;
				}
			}
			return false;
		}
	}
}
