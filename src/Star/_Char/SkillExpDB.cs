/*
 * Skill experience tables. GetMaxLv returns the highest level found for one table ID, or 0 when
 * that table has no rows.
 */
using UnityEngine;

namespace Star
{
	// スキルの経験値テーブル. 1行が1テーブル(m_ID)の1レベル.
	public class SkillExpDB : ScriptableObject
	{
		public SkillExpDB_Param[] m_Params;
	}

	public static class SkillExpDB_Ext
	{
		// テーブルの最大レベル.
		public static int GetMaxLv(this SkillExpDB self, sbyte tableID)
		{
			int maxLv = 0;
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == tableID && maxLv < self.m_Params[i].m_Lv)
				{
					maxLv = self.m_Params[i].m_Lv;
				}
			}
			return maxLv;
		}
	}
}
