/*
 * Quest enemy master data with a linear lookup by enemy ID. An unknown ID gives a default row
 * whose stats are 0 and whose m_Element is 0, which reads as Fire rather than None.
 */
using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct QuestEnemyListDB_Param
	{
		public int m_ID;
		public string m_CharaName;
		public int m_Element;			// eElementType.
		public int m_Hp, m_Atk, m_Def, m_Spd;
	}

	public class QuestEnemyListDB : ScriptableObject
	{
		public QuestEnemyListDB_Param[] m_Params;
	}

	public static class QuestEnemyListDB_Ext
	{
		public static QuestEnemyListDB_Param GetParam(this QuestEnemyListDB self, int enemyID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == enemyID)
				{
					return self.m_Params[i];
				}
			}
			return default(QuestEnemyListDB_Param);
		}
	}
}
