/*
 * Header that shows the current scene's name, read from the scene info table, and remembers which
 * back icon was requested; Open fills it in and shows it, and Close hides the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Global
{
	/// <summary>
	/// 画面上部のシーン情報 (シーン名と戻るボタンのアイコン).
	/// </summary>
	public class GlobalSceneInfoWindow : MonoBehaviour
	{
		public enum eBackButtonIconType
		{
			Back,
			Home,
		}

		[SerializeField]
		private Text m_SceneNameText = null;

		public eBackButtonIconType BackButtonIconType { get; private set; }

		public void Open(eBackButtonIconType backButtonIconType, eSceneInfo sceneInfo)
		{
			BackButtonIconType = backButtonIconType;
			m_SceneNameText.text = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SceneInfoListDB.GetParam(sceneInfo).m_SceneName;
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}
	}
}
