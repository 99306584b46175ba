/*
 * Serializable facial entry pairing a target value with a facial ID.
 */
using System;

//---------------------------------------------------
// CharacterFacialDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct CharacterFacialDB_Data
	{
		public int	m_TargetNamed;
		public int	m_FacialID;
	};
}
