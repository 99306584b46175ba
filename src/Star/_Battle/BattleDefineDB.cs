/*
 * Battle constants kept in a ScriptableObject as an array of rows, each row wrapping a single
 * float value.
 */
using System;
using UnityEngine;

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

	// バトルの定数. 行の並びは eBattleDefineDB.
	public class BattleDefineDB : ScriptableObject
	{
		public BattleDefineDB_Param[] m_Params;
	}
}
