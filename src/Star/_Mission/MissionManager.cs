/*
 * Static mission state shared across screens: a set of popup timings that are currently allowed,
 * and a list of unlocked actions. SetPopUpActive adds or removes a timing, and because the set
 * ignores duplicates, repeated calls leave a single entry. UnlockAction appends a segment with its
 * function type stored as an int, and duplicates are kept.
 */
using System.Collections.Generic;

namespace Star
{
	public enum eXlsPopupTiming
	{
		PopSystem,
		PopEdit,
	}

	public enum eXlsMissionSeg
	{
		Edit,
	}

	public enum eXlsMissionEditFuncType
	{
		WeaponEquipment,
		CharaLimitBreak,
	}

	/// <summary>
	/// ミッション. 達成した行動と、画面ごとのミッション達成ポップアップの表示可否を持つ.
	/// </summary>
	public static class MissionManager
	{
		private static HashSet<eXlsPopupTiming> s_PopUpActives = new HashSet<eXlsPopupTiming>();
		private static List<KeyValuePair<eXlsMissionSeg, int>> s_UnlockActions = new List<KeyValuePair<eXlsMissionSeg, int>>();

		public static void SetPopUpActive(eXlsPopupTiming timing, bool isActive)
		{
			if (isActive)
			{
				s_PopUpActives.Add(timing);
			}
			else
			{
				s_PopUpActives.Remove(timing);
			}
		}

		// 行動を達成済みにする.
		public static void UnlockAction(eXlsMissionSeg seg, eXlsMissionEditFuncType funcType)
		{
			s_UnlockActions.Add(new KeyValuePair<eXlsMissionSeg, int>(seg, (int)funcType));
		}
	}
}
