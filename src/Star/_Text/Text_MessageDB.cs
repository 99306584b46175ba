using UnityEngine;

namespace Star
{
	public enum eText_MessageDB
	{
		PartyCostOverTitle = 1,
		PartyCostOver = 2,
	}

	public class Text_MessageDB : ScriptableObject
	{
		public Text_MessageDB_Param[] m_Params;
	}
}
