/*
 * Holds the outcome of one quest. Reset returns every field to its in-progress value and empties
 * the drop list, keeping the same list instance.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// クエストの結果.
	/// </summary>
	public class BattleResult
	{
		public enum eStatus
		{
			None,		// 進行中.
			Clear,
			Lose,
		}

		public eStatus m_Status;
		public bool m_IsLoserClear;		// 敗北でのクリア(敗北時のADVがあるクエスト).
		public bool m_IsFirstClear;		// 初めてのクリア.
		public long m_RewardGold;		// クリア報酬のゴールド.
		public List<BattleDropItem> m_DropItems = new List<BattleDropItem>();	// 倒した敵のドロップ.

		public void Reset()
		{
			m_Status = eStatus.None;
			m_IsLoserClear = m_IsFirstClear = false;
			m_RewardGold = 0;
			m_DropItems.Clear();
		}
	}
}
