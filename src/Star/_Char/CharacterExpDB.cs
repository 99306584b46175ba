using System;

//---------------------------------------------------
// CharacterExpDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct CharacterExpDB_Param
	{
		public int	m_NextExp;
		public int	m_UpgradeAmount;
	};
}
