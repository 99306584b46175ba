/*
 * Serializable class row of one string and two integer IDs, read through ClassListDB.GetParam by
 * class type.
 */
using System;

//---------------------------------------------------
// ClassListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct ClassListDB_Param
	{
		public string m_ResouceBaseName;	// リソースデータベースベース名.
		public int m_NormalAttackSkillID;	// 固有通常攻撃スキルID.
		public int m_DefaultWeaponID;		// 初期装備品ID.
	};
}
