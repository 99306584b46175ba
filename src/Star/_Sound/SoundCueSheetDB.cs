using UnityEngine;

namespace Star
{
	// SoundCueSheetDB の行.
	public enum eSoundCueSheetDB
	{
		BGM = 0,
		Mix = 1,
	}

	public class SoundCueSheetDB : ScriptableObject
	{
		public SoundCueSheetDB_Param[] m_Params;
	}
}
