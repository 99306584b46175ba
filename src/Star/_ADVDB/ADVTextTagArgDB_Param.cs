/*
 * Serializable row mapping a text tag argument's reference name to an integer enum ID.
 */
using System;

//---------------------------------------------------
// ADVTextTagArgListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct ADVTextTagArgDB_Param
	{
		public string m_ReferenceName;
		public int m_EnumID;
	};
}
