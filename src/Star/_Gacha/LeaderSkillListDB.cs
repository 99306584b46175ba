/*
 * Leader skill table: serializable rows with an ID, name, detail text and data entries, held in a
 * ScriptableObject and looked up by ID with a linear scan.
 */
using System;
using UnityEngine;

//---------------------------------------------------
// LeaderSkillListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct LeaderSkillListDB_Param
	{
		public int m_ID;
		public string m_SkillName;
		public string m_SkillDetail;
		public LeaderSkillListDB_Data[] m_Datas;
	};

	public class LeaderSkillListDB : ScriptableObject
	{
		public LeaderSkillListDB_Param[] m_Params;
	}

	public static class LeaderSkillListDB_Ext
	{
		public static LeaderSkillListDB_Param GetParam(this LeaderSkillListDB self, int id)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				// When IDs repeat, the first matching row is returned.
				if (self.m_Params[i].m_ID == id)
				{
					return self.m_Params[i];
				}
			}
			// With no match, a default row is returned: ID 0, with null name, detail and data.
			return default(LeaderSkillListDB_Param);
		}
	}
}
