/*
 * Turns a quest's wave IDs into lists of enemies per wave. Each wave's enemy ID, level and drop ID
 * are parallel arrays read at the same index.
 */
using System;
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// クエストで出現する敵. ウェーブごとに、出る敵とそのドロップ.
	/// </summary>
	[Serializable]
	public class BattleOccurEnemy
	{
		[Serializable]
		public class OneEnemy
		{
			public int m_EnemyID;
			public int m_EnemyLv;
			public int m_DropID;
		}

		[Serializable]
		public class OneWave
		{
			public List<OneEnemy> m_Enemies = new List<OneEnemy>();
		}

		public List<OneWave> m_Waves = new List<OneWave>();

		public void Setup(ref QuestListDB_Param questParam, ref QuestWaveListDB waveDB, ref QuestWaveRandomListDB randomDB)
		{
			m_Waves.Clear();
			if (questParam.m_WaveIDs == null)
			{
				return;
			}
			for (int i = 0; i < questParam.m_WaveIDs.Length; i++)
			{
				// Wave ID -1 marks an empty slot; e.g. {10, -1, 12} yields two waves.
				if (questParam.m_WaveIDs[i] == -1)
				{
					continue;
				}
				QuestWaveListDB_Param wp = waveDB.GetParam(questParam.m_WaveIDs[i]);
				OneWave wave = new OneWave();
				for (int j = 0; j < wp.m_QuestEnemyIDs.Length; j++)
				{
					// An enemy ID of -1 is skipped, but the wave is still added even when every
					// slot was -1.
					if (wp.m_QuestEnemyIDs[j] == -1)
					{
						continue;
					}
					OneEnemy enemy = new OneEnemy();
					enemy.m_EnemyID = wp.m_QuestEnemyIDs[j];
					enemy.m_EnemyLv = wp.m_QuestEnemyLvs[j];
					enemy.m_DropID = wp.m_DropIDs[j];
					wave.m_Enemies.Add(enemy);
				}
				m_Waves.Add(wave);
			}
		}

		public List<OneWave> GetWaves()
		{
			// Returns the live list, which the next Setup clears.
			return m_Waves;
		}
	}
}
