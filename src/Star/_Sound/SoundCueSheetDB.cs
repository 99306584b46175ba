using UnityEngine;

namespace Star
{
	public class SoundCueSheetDB : ScriptableObject
	{
		public SoundCueSheetDB_Param[] m_Params;
	}
}
