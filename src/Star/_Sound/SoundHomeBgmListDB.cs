/*
 * Holds the home BGM master rows in one serialized array.
 */
using UnityEngine;

namespace Star
{
	public class SoundHomeBgmListDB : ScriptableObject
	{
		public SoundHomeBgmListDB_Param[] m_Params;
	}
}
