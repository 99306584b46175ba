/*
 * Sound effect master data. GetParam returns the first row whose ID equals the enum value, which
 * runs from 1 to 3 here, or returns a default row.
 */
using UnityEngine;

namespace Star
{
	public enum eSoundSeListDB
	{
		MIX_UPGRADE = 1,
		MIX_LIMITBREAK = 2,
		MIX_EVOLUTION = 3,
	}

	public class SoundSeListDB : ScriptableObject
	{
		public SoundSeListDB_Param[] m_Params;

		public SoundSeListDB_Param GetParam(eSoundSeListDB id)
		{
			for (int i = 0; i < m_Params.Length; i++)
			{
				if (m_Params[i].m_ID == (int)id)
				{
					return m_Params[i];
				}
			}
			return default(SoundSeListDB_Param);
		}
	}
}
