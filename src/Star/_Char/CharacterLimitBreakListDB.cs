/*
 * Limit break recipe master data. GetParam scans the rows in order and returns the first one with
 * the given recipe ID. When none matches, it returns a default row whose numbers are all 0 and
 * whose arrays are null.
 */
using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct CharacterLimitBreakListDB_Param
	{
		public int m_RecipeID;
		public int m_Amount;		// 必要ゴールド.
		public int[] m_ItemIDs;		// 必要アイテム(いずれか1つを選ぶ).
		public int[] m_ItemNums;
		public int m_AddMaxLv;		// 1回で上がる最大レベル.
		public int m_LimitBreakMax;	// 限界突破できる回数.
	}

	public class CharacterLimitBreakListDB : ScriptableObject
	{
		public CharacterLimitBreakListDB_Param[] m_Params;

		public CharacterLimitBreakListDB_Param GetParam(int recipeID)
		{
			for (int i = 0; i < m_Params.Length; i++)
			{
				if (m_Params[i].m_RecipeID == recipeID)
				{
					return m_Params[i];
				}
			}
			return default(CharacterLimitBreakListDB_Param);
		}
	}
}
