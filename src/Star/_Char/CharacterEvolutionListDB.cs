/*
 * Evolution recipe master data, looked up by source character. m_ItemIDs and m_ItemNums are
 * parallel arrays.
 */
using System;
using UnityEngine;

namespace Star
{
	// 進化レシピ. 進化元キャラが、ゴールドと素材(すべて)で進化先キャラになる.
	[Serializable]
	public struct CharacterEvolutionListDB_Param
	{
		public int m_RecipeID;
		public int m_SrcCharaID;
		public int m_DestCharaID;
		public int m_Amount;		// 必要ゴールド.
		public int[] m_ItemIDs;
		public int[] m_ItemNums;
	}

	public class CharacterEvolutionListDB : ScriptableObject
	{
		public CharacterEvolutionListDB_Param[] m_Params;

		// 進化元キャラのレシピ (無ければ m_RecipeID 0).
		public CharacterEvolutionListDB_Param GetParamBySrcCharaID(int charaID)
		{
			// The scan returns the first recipe whose source matches, so a second recipe for the
			// same source character is never reached.
			for (int i = 0; i < m_Params.Length; i++)
			{
				if (m_Params[i].m_SrcCharaID == charaID)
				{
					return m_Params[i];
				}
			}
			return default(CharacterEvolutionListDB_Param);
		}
	}
}
