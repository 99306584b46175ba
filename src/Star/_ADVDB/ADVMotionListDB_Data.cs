/*
 * An empty serializable struct for ADV motion list data.
 */
using System;

//---------------------------------------------------
// ADVMotionListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct ADVMotionListDB_Data
	{
	};
}
