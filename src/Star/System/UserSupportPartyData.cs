using System;

namespace Star
{
	/// <summary>
	/// サポートパーティ. フレンドに貸し出すキャラと武器の管理ID (-1:空き). 持つものはバトルパーティと同じ.
	/// </summary>
	[Serializable]
	public class UserSupportPartyData : UserBattlePartyData
	{
	}
}
