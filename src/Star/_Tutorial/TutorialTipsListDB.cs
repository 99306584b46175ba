/*
 * The tutorial tips enum lives in GameDefine. The asset in Star looks up the first row whose ID
 * equals that enum value, or returns a default row.
 */
using UnityEngine;

namespace GameDefine
{
	public enum eTutorialTipsListDB
	{
		FIRST_CHARA_LIMITBREAK = 1,
		FIRST_CHARA_EVOLUTION = 2,
		TUTORIAL_FINISH = 3,
	}
}

namespace Star
{
	public class TutorialTipsListDB : ScriptableObject
	{
		public TutorialTipsListDB_Param[] m_Params;

		public TutorialTipsListDB_Param GetParam(GameDefine.eTutorialTipsListDB id)
		{
			for (int i = 0; i < m_Params.Length; i++)
			{
				if (m_Params[i].m_ID == (int)id)
				{
					return m_Params[i];
				}
			}
			return default(TutorialTipsListDB_Param);
		}
	}
}
