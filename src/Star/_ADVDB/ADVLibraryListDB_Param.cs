/*
 * Serializable ADV library list row: an integer ID, a category and a list name.
 */
using System;

//---------------------------------------------------
// ADVLibraryListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct ADVLibraryListDB_Param
	{
		public int m_LibraryListID;
		public int m_Category;
		public string m_ListName;
	};
}
