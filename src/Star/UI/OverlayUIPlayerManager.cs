/*
 * Overlay host for the info banner. Awake hides it, Open shows it and starts its request with a
 * null argument, and IsOpen and OnClickCloseButton read and clear the banner's active state.
 */
using Star.UI;
using UnityEngine;

namespace Star
{
	// お知らせ画面を開く時の引数.
	public class InfoUIArg
	{
	}

	/// <summary>
	/// 画面の上に重ねて開くUI (お知らせ). 閉じるボタンで閉じるまで開いている.
	/// </summary>
	public class OverlayUIPlayerManager : MonoBehaviour
	{
		public enum eOverlaySceneID
		{
			Info,
		}

		[SerializeField]
		private InfoBanner m_Info = null;

		private void Awake()
		{
			m_Info.gameObject.SetActive(false);
		}

		public void Open(eOverlaySceneID sceneID, InfoUIArg arg)
		{
			m_Info.gameObject.SetActive(true);
			m_Info.RequestGetAndPrepare(null);
		}

		public bool IsOpen(eOverlaySceneID sceneID)
		{
			return m_Info.gameObject.activeSelf;
		}

		// お知らせを閉じる.
		public void OnClickCloseButton()
		{
			m_Info.gameObject.SetActive(false);
		}
	}
}
