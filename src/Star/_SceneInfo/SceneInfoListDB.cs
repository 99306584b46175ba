/*
 * Scene info master data keyed by eSceneInfo, whose members run upward from 0. GetParam returns
 * the first row with that scene ID, or a default row.
 */
using UnityEngine;

namespace Star
{
	// 画面上部に表示するシーン情報.
	public enum eSceneInfo
	{
		Friend = 0,
		Edit,
		PartyEdit,
		CharaList,
		LimitBreak,
		MasterEquip,
		SupportEdit,
		Gacha,
		Upgrade,
		Evolution,
	}

	public class SceneInfoListDB : ScriptableObject
	{
		public SceneInfoListDB_Param[] m_Params;

		public SceneInfoListDB_Param GetParam(eSceneInfo sceneInfo)
		{
			for (int i = 0; i < m_Params.Length; i++)
			{
				if (m_Params[i].m_SceneID == (int)sceneInfo)
				{
					return m_Params[i];
				}
			}
			return default(SceneInfoListDB_Param);
		}
	}
}
