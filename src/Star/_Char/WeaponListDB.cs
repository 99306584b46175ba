/*
 * Weapon master data with a linear lookup by weapon ID that returns the first match. An unknown ID
 * gives a default row with m_ClassType 0 and m_Cost 0. Class filters then compare against 0, and
 * cost sums add nothing.
 */
using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct WeaponListDB_Param
	{
		public int m_ID;
		public string m_WeaponName;
		public int m_ClassType;		// 装備できるクラス(eClassType).
		public int m_Cost;			// 編成コスト.
		public int m_LimitLv;		// 最大レベル.
		public int m_SkillID;
		public sbyte m_SkillExpTableID;
		public int m_Atk;			// ステータス(装備したキャラに足す).
		public int m_Mgc;
		public int m_Def;
		public int m_MDef;
	}

	public class WeaponListDB : ScriptableObject
	{
		public WeaponListDB_Param[] m_Params;
	}

	public static class WeaponListDB_Ext
	{
		public static WeaponListDB_Param GetParam(this WeaponListDB self, int weaponID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == weaponID)
				{
					return self.m_Params[i];
				}
			}
			return default(WeaponListDB_Param);
		}
	}
}
