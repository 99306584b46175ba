using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// 限界突破の結果画面. 突破前と後の最大レベルを出す. 閉じるボタンでアウトする.
	/// </summary>
	public class LimitBreakResultUI : MenuUIBase
	{
		[SerializeField]
		private SelectedCharaInfoLevelData m_LevelData = null;

		public void Setup(EditMain.LimitBreakResultData data)
		{
			base.Setup();
			UserCharacterData chara = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserCharaData(data.m_CharaMngID);
			m_LevelData.SetBeforeLevel(chara.Param.Lv, data.m_BeforeMaxLv);
			m_LevelData.SetAfterLevel(chara.Param.Lv, data.m_AfterMaxLv);
			m_LevelData.SetBeforeLimitBreakIconValue(chara.Param.LimitBreak - 1);
			m_LevelData.SetAfterLimitBreakIconValue(chara.Param.LimitBreak);
		}

		public void OnClickCloseButton()
		{
			PlayOut();
		}
	}
}
