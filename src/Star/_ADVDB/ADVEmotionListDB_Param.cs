/*
 * Serializable ADV emotion row: emotion and effect IDs, a default position and an sbyte loop
 * value.
 */
using System;

//---------------------------------------------------
// ADVEmotionListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct ADVEmotionListDB_Param
	{
		public string m_EmotionID;
		public string m_EffectID;
		public int m_DefaultPosition;
		public sbyte m_Loop;
	};
}
