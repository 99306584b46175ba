/*
 * Plain data for the login bonus screen. A page holds its kind, ID, reward list and today's
 * zero-based day index. Each reward holds its icon and zero-based position. A total login entry
 * holds a day with its present arrays.
 */
using System.Collections.Generic;

namespace Star.UI.LoginBonus
{
	/// <summary>
	/// ログインボーナス画面の1ページ(通常かイベントの1つのボーナス). dayIndex は今日の日.
	/// </summary>
	public class PageUIData
	{
		public enum eType
		{
			Normal,
			Event,
		}

		public eType m_Type;
		public int m_ID;
		public List<RewardUIData> m_Rewards;
		public int m_DayIndex;

		public PageUIData(eType type, int id, List<RewardUIData> rewards, int dayIndex)
		{
			m_Type = type;
			m_ID = id;
			m_Rewards = rewards;
			m_DayIndex = dayIndex;
		}
	}

	/// <summary>
	/// ページの1日分の報酬アイコン.
	/// </summary>
	public class RewardUIData
	{
		public bool m_IsEvent;
		public int m_IconID;
		public int m_Index;

		public RewardUIData(bool isEvent, int iconID, int index)
		{
			m_IsEvent = isEvent;
			m_IconID = iconID;
			m_Index = index;
		}
	}

	/// <summary>
	/// 累計ログインの報酬(累計日数と、その日のプレゼント).
	/// </summary>
	public class TotalLoginUIData
	{
		public int m_Day;
		public GameDefine.ePresentType[] m_PresentTypes;
		public int[] m_PresentIDs;
		public int[] m_Amounts;

		public TotalLoginUIData(int day, GameDefine.ePresentType[] presentTypes, int[] presentIDs, int[] amounts)
		{
			m_Day = day;
			// The arrays are stored by reference, not copied, so later changes made by the caller
			// show through.
			m_PresentTypes = presentTypes;
			m_PresentIDs = presentIDs;
			m_Amounts = amounts;
		}
	}
}
