/*
 * Serializable gacha item label row: an item ID with two resource path strings.
 */
using System;

//---------------------------------------------------
// GachaItemLabelListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct GachaItemLabelListDB_Param
	{
		public int m_ItemID;
		public string m_ResourcePath0;
		public string m_ResourcePath1;
	};
}
