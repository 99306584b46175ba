/*
 * Serializable row pairing a character ID with that character's flavor text.
 */
using System;

//---------------------------------------------------
// CharacterFlavorTextDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct CharacterFlavorTextDB_Param
	{
		public int m_CharaID;
		public string m_FlavorText;
	};
}
