/*
 * Town object master data plus the town move and building enums. GetParam returns the first row
 * with the given ID. An unknown ID gives a default row whose category is Non and whose m_UpTime is
 * 0.
 */
using System;
using UnityEngine;

namespace Star
{
	// タウンキャラの移動状態
	public enum eTownMoveState
	{
		Non,			// 移動なし
		TargetMove,		// 目的の建物へ移動
		NearmissMove,	// 目的の近くへ移動
	}

	// タウン建物の種別
	public enum eTownObjectCategory
	{
		Non,
		Money,			// お金の建物
	}

	[Serializable]
	public struct TownObjectListDB_Param
	{
		public int m_ID;			// 建物ID
		public int m_Category;		// eTownObjectCategory
		public int m_UpTime;		// 収益1回分の時間
	}

	public class TownObjectListDB : ScriptableObject
	{
		public TownObjectListDB_Param[] m_Params;
	}

	public static class TownObjectListDB_Ext
	{
		public static TownObjectListDB_Param GetParam(this TownObjectListDB self, int objID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == objID)
				{
					return self.m_Params[i];
				}
			}
			return default(TownObjectListDB_Param);
		}
	}
}
