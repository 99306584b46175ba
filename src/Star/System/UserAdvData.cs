/*
 * Records which ADV IDs the player has already seen.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// 見たことのあるADV.
	/// </summary>
	public class UserAdvData
	{
		private List<int> m_OccurredAdvIDs = new List<int>();

		public void SetOccurredAdvIDs(int[] advIDs)
		{
			// Replaces the list instead of merging into it. A null array gives an empty list, and
			// duplicates in the array are kept.
			m_OccurredAdvIDs = new List<int>(advIDs ?? new int[0]);
		}

		public bool IsOccurredAdv(int advID)
		{
			return m_OccurredAdvIDs.Contains(advID);
		}

		public void AddOccurredAdvID(int advID)
		{
			// Adds an ID only once, so repeated calls leave one entry.
			if (!m_OccurredAdvIDs.Contains(advID))
			{
				m_OccurredAdvIDs.Add(advID);
			}
		}
	}
}
