/*
 * BGM master data. GetParam finds the first row whose ID equals the enum value, or returns a
 * default row.
 */
using UnityEngine;

namespace Star
{
	public enum eSoundBgmListDB
	{
		BGM_TOWN_1 = 1,
	}

	public class SoundBgmListDB : ScriptableObject
	{
		public SoundBgmListDB_Param[] m_Params;

		public SoundBgmListDB_Param GetParam(eSoundBgmListDB id)
		{
			for (int i = 0; i < m_Params.Length; i++)
			{
				if (m_Params[i].m_ID == (int)id)
				{
					return m_Params[i];
				}
			}
			return default(SoundBgmListDB_Param);
		}
	}
}
