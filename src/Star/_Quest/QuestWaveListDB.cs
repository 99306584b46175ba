/*
 * Wave and wave-drop master data with linear lookups by ID. A wave's enemy, level and drop arrays
 * are read by the same index, so entry i describes one enemy position. Both GetParam overloads
 * return the first matching row or a default row, and a default wave row has null arrays.
 */
using System;
using UnityEngine;

namespace Star
{
	// 1ウェーブに出る敵. 配列の並びが敵の並び(-1:空き).
	[Serializable]
	public struct QuestWaveListDB_Param
	{
		public int m_ID;
		public int[] m_QuestEnemyIDs;	// QuestEnemyListDB.
		public int[] m_QuestEnemyLvs;
		public int[] m_DropIDs;			// QuestWaveDropItemDB (-1:ドロップ無し).
	}

	public class QuestWaveListDB : ScriptableObject
	{
		public QuestWaveListDB_Param[] m_Params;
	}

	// ランダム出現のウェーブ.
	public class QuestWaveRandomListDB : ScriptableObject
	{
	}

	public class QuestWaveDropItemDB : ScriptableObject
	{
		public QuestWaveDropItemDB_Param[] m_Params;
	}

	public static class QuestWaveListDB_Ext
	{
		public static QuestWaveListDB_Param GetParam(this QuestWaveListDB self, int waveID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == waveID)
				{
					return self.m_Params[i];
				}
			}
			return default(QuestWaveListDB_Param);
		}

		public static QuestWaveDropItemDB_Param GetParam(this QuestWaveDropItemDB self, int dropID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == dropID)
				{
					return self.m_Params[i];
				}
			}
			return default(QuestWaveDropItemDB_Param);
		}
	}
}
