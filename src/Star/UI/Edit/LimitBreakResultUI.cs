using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// 限界突破の結果画面. 突破前と後(突破後のキャラのラッパー)の最大レベルを出す. 閉じるボタンでアウトする.
	/// </summary>
	public class LimitBreakResultUI : MenuUIBase
	{
		[SerializeField]
		private SelectedCharaInfoLevelData m_LevelData = null;

		public void Setup(EditMain.LimitBreakResultData data)
		{
			base.Setup();
			LimitBreakResultBeforeAfterPairAfterPartCharacterWrapper after = new LimitBreakResultBeforeAfterPairAfterPartCharacterWrapper(data);
			m_LevelData.SetBeforeLevel(after.GetLv(), data.m_BeforeMaxLv);
			m_LevelData.SetAfterLevel(after.GetLv(), after.GetMaxLv());
			m_LevelData.SetBeforeLimitBreakIconValue(after.GetLimitBreak() - 1);
			m_LevelData.SetAfterLimitBreakIconValue(after.GetLimitBreak());
		}

		public void OnClickCloseButton()
		{
			PlayOut();
		}
	}
}
