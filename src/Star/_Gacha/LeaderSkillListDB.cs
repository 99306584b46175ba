using System;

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
}
