/*
 * Named-character master data. GetParam compares the stored int with the enum value and returns
 * the first match. Otherwise it returns a default row with a null nickname and m_FriendshipTableID
 * 0.
 */
using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct NamedListDB_Param
	{
		public int m_NamedType;			// eCharaNamedType.
		public string m_NickName;
		public sbyte m_FriendshipTableID;	// NamedFriendshipExpDB のテーブル.
		public int m_DropItemKey;			// 行動予定ドロップのテーブル番号に足す値.
	}

	public class NamedListDB : ScriptableObject
	{
		public NamedListDB_Param[] m_Params;
	}

	public static class NamedListDB_Ext
	{
		public static NamedListDB_Param GetParam(this NamedListDB self, eCharaNamedType namedType)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_NamedType == (int)namedType)
				{
					return self.m_Params[i];
				}
			}
			return default(NamedListDB_Param);
		}
	}
}
