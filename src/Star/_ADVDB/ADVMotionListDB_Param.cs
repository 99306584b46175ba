/*
 * Serializable ADV motion row: a string motion ID with its array of motion data entries.
 */
using System;

//---------------------------------------------------
// ADVMotionListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct ADVMotionListDB_Param
	{
		public string m_MotionID;
		public ADVMotionListDB_Data[] m_Datas;
	};
}
