/*
 * Serializable rows for ADV characters. Each script character name maps to a named type, or at -1
 * to a cue sheet, along with its pose prefixes and IDs.
 */
using System;

//---------------------------------------------------
// ADVCharacterListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct ADVCharacterListDB_Param
	{
		public string m_ADVCharaID;		// スクリプトでのキャラ名.
		public int m_NamedType;			// eCharaNamedType (-1:ボイスは m_CueSheet から).
		public string m_CueSheet;
		public ADVCharacterListDB_Data[] m_Datas;
	};

	[Serializable]
	public struct ADVCharacterListDB_Data
	{
		public string m_PosePrefix;
		public int m_PoseID;
	};
}
