/*
 * Character experience table: each row gives the experience needed for the next level and an
 * upgrade amount, and the ScriptableObject converts cumulative experience to a level by summing
 * rows.
 */
using System;

//---------------------------------------------------
// CharacterExpDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct CharacterExpDB_Param
	{
		public int	m_NextExp;
		public int	m_UpgradeAmount;
	};
}

namespace Star
{
	// キャラクターの経験値テーブル. m_Params[Lv-1] がそのレベルの行. 経験値は累計.
	public class CharacterExpDB : UnityEngine.ScriptableObject
	{
		public CharacterExpDB_Param[] m_Params;

		// そのレベルになるまでの累計経験値.
		public long GetNeedTotalExp(int lv)
		{
			long exp = 0;
			// A level of 1 or below sums nothing and returns 0.
			for (int i = 0; i < lv - 1; i++)
			{
				exp += m_Params[i].m_NextExp;
			}
			return exp;
		}

		// 累計経験値 exp で届くレベル (maxLv まで).
		public int GetLv(long exp, int maxLv)
		{
			int lv = 1;
			// Each step rescans from row 0. For example, with rows 100, 150 and 200, exp 250 and
			// maxLv 5, the totals are 100, then 250, then 450, so the loop stops at level 3.
			while (lv < maxLv && exp >= GetNeedTotalExp(lv + 1))
			{
				lv++;
			}
			return lv;
		}
	}
}
