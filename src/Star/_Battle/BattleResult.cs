namespace Star
{
	/// <summary>
	/// クエストの結果.
	/// </summary>
	public class BattleResult
	{
		public bool m_IsFirstClear;		// 初めてのクリア.
		public long m_RewardGold;		// クリア報酬のゴールド.
	}
}
