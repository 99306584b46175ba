/*
 * Item master data. GetParam returns the first row with the given ID, or a default row whose m_Exp
 * is 0, which reads as not an upgrade material.
 */
using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct ItemListDB_Param
	{
		public int m_ID;
		public string m_Name;
		public int m_Rare;	// eRare.
		public int m_Exp;	// 強化でキャラに入る経験値(0:強化素材でない).
	}

	public class ItemListDB : ScriptableObject
	{
		public ItemListDB_Param[] m_Params;
	}

	public static class ItemListDB_Ext
	{
		public static ItemListDB_Param GetParam(this ItemListDB self, int itemID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_ID == itemID)
				{
					return self.m_Params[i];
				}
			}
			return default(ItemListDB_Param);
		}
	}
}
