/*
 * Cue sheet master data, with its enum values fixed at 0, 1 and 2.
 */
using UnityEngine;

namespace Star
{
	// SoundCueSheetDB の行.
	public enum eSoundCueSheetDB
	{
		BGM = 0,
		Mix = 1,
		Voice_Original_003 = 2,
	}

	public class SoundCueSheetDB : ScriptableObject
	{
		public SoundCueSheetDB_Param[] m_Params;
	}
}
