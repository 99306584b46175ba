/*
 * ADV list master data with a linear lookup by ID. It returns the first matching row, or a default
 * row with m_AdvID 0 and a null m_NamedType when nothing matches.
 */
using System;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct ADVListDB_Param
	{
		public int m_AdvID;
		public int m_PresentGemNum;		// 初めて見た時にもらえるジェム(0:無し).
		public int[] m_NamedType;		// プレゼントをくれるキャラ(eCharaNamedType, -1:無し).
	}

	public class ADVListDB : ScriptableObject
	{
		public ADVListDB_Param[] m_Params;
	}

	public static class ADVListDB_Ext
	{
		public static ADVListDB_Param GetParam(this ADVListDB self, int advID)
		{
			for (int i = 0; i < self.m_Params.Length; i++)
			{
				if (self.m_Params[i].m_AdvID == advID)
				{
					return self.m_Params[i];
				}
			}
			return default(ADVListDB_Param);
		}
	}
}
