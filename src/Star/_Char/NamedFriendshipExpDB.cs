/*
 * Friendship experience tables, where each row is one level of one table and tables are told apart
 * by m_ID. GetFriendShipMax returns the highest m_Lv among a table's rows, and gives 0 for a
 * missing table. GetParam returns the row matching both table and level, or a default row.
 */
using System;
using UnityEngine;

namespace Star
{
	// 友情度の経験値テーブルの1レベル.
	[Serializable]
	public struct NamedFriendshipExpDB_Param
	{
		public int m_ID;		// テーブル.
		public int m_Lv;		// 友情度.
		public int m_NextExp;	// 次の友情度までの経験値.
		// ステータス補正(%).
		public float m_CorrectHp;
		public float m_CorrectAtk;
		public float m_CorrectMgc;
		public float m_CorrectDef;
		public float m_CorrectMDef;
		public float m_CorrectSpd;
		public float m_CorrectLuck;
	}

	public class NamedFriendshipExpDB : ScriptableObject
	{
		public NamedFriendshipExpDB_Param[] m_Params;
	}

	public static class NamedFriendshipExpDB_Ext
	{
		// テーブルの最大友情度.
		public static int GetFriendShipMax(this NamedFriendshipExpDB self, sbyte tableID)
		{
			// For example, table 2 with rows at levels 1, 5 and 3 gives 5. Because max starts at
			// 0, negative levels are never returned.
			int max = 0;
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == tableID && max < self.m_Params[i].m_Lv)
				{
					max = self.m_Params[i].m_Lv;
				}
			}
			return max;
		}

		public static NamedFriendshipExpDB_Param GetParam(this NamedFriendshipExpDB self, int friendship, sbyte tableID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == tableID && self.m_Params[i].m_Lv == friendship)
				{
					return self.m_Params[i];
				}
			}
			return default(NamedFriendshipExpDB_Param);
		}
	}
}
