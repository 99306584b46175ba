/*
 * Serializable master orb experience row: an ID, a level, and the experience needed for the next
 * level.
 */
using System;

//---------------------------------------------------
// MasterOrbExpDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct MasterOrbExpDB_Param
	{
		public int m_ID;
		public int m_Lv;
		public int m_NextExp;
	};
}
