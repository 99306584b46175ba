using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct CharacterListDB_Param
	{
		public int m_CharaID;
		public string m_Name;
		public int m_Rare;
		public int m_Class;
		public int m_Cost;				// 編成コスト.
		public int m_LimitBreakRecipeID;	// 限界突破レシピID.
	}

	public class CharacterListDB : ScriptableObject
	{
		public CharacterListDB_Param[] m_Params;

		public CharacterListDB_Param GetParam(int charaID)
		{
			for (int i = 0; i < m_Params.Length; i++)
			{
				if (m_Params[i].m_CharaID == charaID)
				{
					return m_Params[i];
				}
			}
			return default(CharacterListDB_Param);
		}
	}
}
