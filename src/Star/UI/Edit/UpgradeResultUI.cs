/*
 * Shows an upgrade's level and experience as before → after, for example Lv 10 → 12, once the base
 * Setup has hidden the screen; closing plays the out animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// 強化の結果画面. 強化前と後のレベルと経験値を出す. 閉じるボタンでアウトする.
	/// </summary>
	public class UpgradeResultUI : MenuUIBase
	{
		[SerializeField]
		private Text m_LvText = null;
		[SerializeField]
		private Text m_ExpText = null;

		public void Setup(EditMain.UpgradeResultData data)
		{
			base.Setup();
			m_LvText.text = "Lv " + data.m_BeforeLv + " → " + data.m_AfterLv;
			m_ExpText.text = "経験値 " + data.m_BeforeExp + " → " + data.m_AfterExp;
		}

		public void OnClickCloseButton()
		{
			PlayOut();
		}
	}
}
