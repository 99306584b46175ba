/*
 * ScriptableObject assets that each hold one array of ADV master rows, with no lookup methods of
 * their own.
 */
using UnityEngine;

namespace Star
{
	// ADVのマスターデータ. DatabaseManager が Resources/Database/ から読む.
	public class ADVCharacterListDB : ScriptableObject
	{
		public ADVCharacterListDB_Param[] m_Params;
	}

	public class ADVTextTagArgListDB : ScriptableObject
	{
		public ADVTextTagArgDB_Param[] m_Params;
	}

	public class ADVEmotionListDB : ScriptableObject
	{
		public ADVEmotionListDB_Param[] m_Params;
	}

	public class ADVMotionListDB : ScriptableObject
	{
		public ADVMotionListDB_Param[] m_Params;
	}
}
