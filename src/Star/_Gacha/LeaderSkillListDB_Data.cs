/*
 * An empty serializable struct for leader skill list data.
 */
using System;

//---------------------------------------------------
// LeaderSkillListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct LeaderSkillListDB_Data
	{
	};
}
