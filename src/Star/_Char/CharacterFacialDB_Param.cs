/*
 * Serializable facial row: an ID and its array of facial data entries.
 */
using System;

//---------------------------------------------------
// CharacterFacialDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct CharacterFacialDB_Param
	{
		public int	m_ID;
		public CharacterFacialDB_Data[] m_Datas;
	};
}
