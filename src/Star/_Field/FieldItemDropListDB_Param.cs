/*
 * Serializable field item drop row keyed by m_ID, holding arrays of grant counts, byte grant
 * categories and item IDs.
 */
using System;

//---------------------------------------------------
// FieldItemDropListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct FieldItemDropListDB_Param
	{
		public int		m_ID;
		public int[]	m_Num;			//!< 付与数
		public byte[]	m_Category;	//!< 付与種別
		public int[]	m_ObjectID;	//!< ItemListDBのm_ID
	};
}
