/*
 * Quest master data with a linear lookup by quest ID that returns the first match. For an unknown
 * ID, the default row has ADV IDs of 0 rather than the -1 that marks none. It also has a null
 * m_WaveIDs array and a null drop-chara string.
 */
using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct QuestListDB_Param
	{
		public int m_ID;
		public string m_QuestName;
		public int[] m_WaveIDs;					// QuestWaveListDB (-1:無し).
		public int m_AdvID_Prev;				// バトル前のADV(-1:無し).
		public int m_AdvID_After;				// クリア後のADV(-1:無し).
		public int m_AdvID_AfterBranch;			// 敗北クリア時のADV(-1:無し).
		public string m_ItemDropCorrectCharaIDs;	// ドロップ率が上がるキャラ(';'区切り).
		public float m_ItemDropProbabilityAdd;	// そのキャラが参加した時の加算率(%).
		public int m_RewardMoney;				// クリア報酬のゴールド.
	}

	public class QuestListDB : ScriptableObject
	{
		public QuestListDB_Param[] m_Params;
	}

	public static class QuestListDB_Ext
	{
		public static QuestListDB_Param GetParam(this QuestListDB self, int questID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == questID)
				{
					return self.m_Params[i];
				}
			}
			return default(QuestListDB_Param);
		}
	}
}
