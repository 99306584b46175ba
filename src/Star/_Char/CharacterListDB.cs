/*
 * Character master data, together with the enums its integer columns refer to. GetParam scans the
 * rows and returns the first one with the given character ID. An unknown ID gives a default row
 * whose numbers are 0 and whose name is null. In that row, m_Rare reads as Star1 and m_Element as
 * Fire, not None.
 */
using System;
using UnityEngine;

namespace Star
{
	// 属性.
	public enum eElementType
	{
		None = -1,
		Fire,
		Water,
		Earth,
		Wind,
		Moon,
		Sun,
		/// <summary>
		/// Fire starts at 0, so Num equals the count of real elements, which is 6.
		/// </summary>
		Num,
	}

	// レアリティ.
	public enum eRare
	{
		None = -1,
		Star1,
		Star2,
		Star3,
		Star4,
		Star5,
	}

	[Serializable]
	public struct CharacterListDB_Param
	{
		public int m_CharaID;
		public string m_Name;
		public int m_NamedType;			// eCharaNamedType.
		public int m_Rare;				// eRare.
		public int m_Class;				// eClassType.
		public int m_Element;			// eElementType.
		public int m_Cost;				// 編成コスト.
		public int m_LimitBreakRecipeID;	// 限界突破レシピID.
		public int m_CharaSkillID;		// ユニークスキル.
		public sbyte m_CharaSkillExpTableID;
		public int[] m_ClassSkillIDs;	// クラススキル(-1:無し).
		public int m_BodyID;			// 体型(1:短いスカート).
		public int m_Hp, m_Atk, m_Def, m_Spd;	// バトルのステータス.
		public int m_InitLimitLv;		// 初めの最大レベル(進化先になった時).
	}

	public class CharacterListDB : ScriptableObject
	{
		public CharacterListDB_Param[] m_Params;
	}

	public static class CharacterListDB_Ext
	{
		public static CharacterListDB_Param GetParam(this CharacterListDB self, int charaID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_CharaID == charaID)
				{
					return self.m_Params[i];
				}
			}
			return default(CharacterListDB_Param);
		}
	}
}
