using System;

//---------------------------------------------------
// BattleDefineListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct BattleDefineDB_Param
	{
		public float m_Value;
	};
}
