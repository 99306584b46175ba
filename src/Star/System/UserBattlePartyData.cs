/*
 * A battle party made of parallel per-slot arrays of character and weapon management IDs. The slot
 * count is taken from the character array.
 */
using System;

namespace Star
{
	/// <summary>
	/// バトルパーティ. スロットごとのキャラと武器の管理ID (-1:空き).
	/// </summary>
	[Serializable]
	public class UserBattlePartyData
	{
		public long MngID { get; set; }
		public string PartyName { get; set; }
		public long[] CharaMngIDs { get; set; }
		public long[] WeaponMngIDs { get; set; }

		public int GetSlotNum()
		{
			return CharaMngIDs.Length;
		}

		public long GetMemberAt(int slot)
		{
			// Slots are not range-checked, so a slot outside the array throws
			// IndexOutOfRangeException; the same holds for SetMemberAt and GetWeaponAt.
			return CharaMngIDs[slot];
		}

		public void SetMemberAt(int slot, long charaMngID)
		{
			CharaMngIDs[slot] = charaMngID;
		}

		public long GetWeaponAt(int slot)
		{
			return WeaponMngIDs[slot];
		}
	}
}
