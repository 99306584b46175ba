using UnityEngine;

namespace Star
{
	public enum eText_MessageDB
	{
		PartyCostOverTitle = 1,
		PartyCostOver = 2,
		QuestRestartConfirmTitle = 3,
		QuestRestartConfirmMessage = 4,
		QuestRestartFailedTitle = 5,
		QuestRestartFailedMessage = 6,
		QuestRestartDeleteTitle = 7,
		QuestRestartDeleteMessage = 8,
		AppQuitConfirmTitle = 9,
		AppQuitConfirmMessage = 10,
	}

	public class Text_MessageDB : ScriptableObject
	{
		public Text_MessageDB_Param[] m_Params;
	}
}
