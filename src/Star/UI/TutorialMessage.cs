using UnityEngine;

namespace Star.UI
{
	/// <summary>
	/// チュートリアルの案内. 暗幕で対象の外を暗くする.
	/// </summary>
	public class TutorialMessage : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_Dark = null;

		private void Awake()
		{
			// The dark cover starts hidden until SetEnableDark(true).
			m_Dark.SetActive(false);
		}

		// 暗幕の表示. alpha は濃さ、isImmediate はフェードしない (描画は無いので表示の切り替えだけ).
		public void SetEnableDark(bool isEnable, float alpha, bool isImmediate)
		{
			m_Dark.SetActive(isEnable);
		}
	}
}
