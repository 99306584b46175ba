/*
 * Serializable cut-in row: an integer title type, a string character ID, the cut-in text and a
 * voice cue name.
 */
using System;

//---------------------------------------------------
// GachaCutInListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct GachaCutInListDB_Param
	{
		public int m_TitleType;
		public string m_CharaID;
		public string m_CutInText;
		public string m_CutInVoiceCueName;
	};
}
