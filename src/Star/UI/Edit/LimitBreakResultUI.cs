/*
 * Limit break result screen. The after values come from a wrapper built on the result data; the
 * before values come from fields saved in that data or are derived from the after values. It lists
 * the unique skill and each learned class skill with their old and new maximum levels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// 限界突破の結果画面. 突破前と後(突破後のキャラのラッパー)の最大レベルとスキルの最大レベルを出す. 閉じるボタンでアウトする.
	/// </summary>
	public class LimitBreakResultUI : MenuUIBase
	{
		[SerializeField]
		private SelectedCharaInfoLevelData m_LevelData = null;
		[SerializeField]
		private Transform m_SkillContent = null;

		public void Setup(EditMain.LimitBreakResultData data)
		{
			base.Setup();
			LimitBreakResultBeforeAfterPairAfterPartCharacterWrapper after = new LimitBreakResultBeforeAfterPairAfterPartCharacterWrapper(data);
			// Current level does not change through a limit break, so both sides use the same
			// level and only the cap differs.
			m_LevelData.SetBeforeLevel(after.GetLv(), data.m_BeforeMaxLv);
			m_LevelData.SetAfterLevel(after.GetLv(), after.GetMaxLv());
			// The previous count is derived as one less than the new one, for example 3 after
			// means 2 before.
			m_LevelData.SetBeforeLimitBreakIconValue(after.GetLimitBreak() - 1);
			m_LevelData.SetAfterLimitBreakIconValue(after.GetLimitBreak());

			// スキルの最大レベル. 未習得(-1)のクラススキルは出さない.
			List<string> texts = new List<string> { SkillMaxLvText("ユニークスキル", data.m_BeforeMaxUniqueSkillLv, after.GetUniqueSkillMaxLv()) };
			List<SkillLearnData> classSkills = after.GetClassSkillLearnDatas();
			for (int i = 0; i < classSkills.Count; i++)
			{
				// Slots with skill ID -1 are skipped. The label keeps the slot number, so an empty
				// second slot gives "クラススキル1" and then "クラススキル3".
				if (classSkills[i].SkillID != -1)
				{
					texts.Add(SkillMaxLvText("クラススキル" + (i + 1), data.m_BeforeMaxClassSkillLv[i], after.GetClassSkillLevels()[i]));
				}
			}
			SetListTexts(m_SkillContent, texts);
		}

		private static string SkillMaxLvText(string name, int beforeMaxLv, int afterMaxLv)
		{
			// Numbers are right-aligned to width 3. For example, 5 and 10 give "ユニークスキル 最大Lv.  5 →
			// 10".
			return $"{name} 最大Lv.{beforeMaxLv.ToString().PadLeft(3)} →{afterMaxLv.ToString().PadLeft(3)}";
		}

		public void OnClickCloseButton()
		{
			PlayOut();
		}
	}
}
