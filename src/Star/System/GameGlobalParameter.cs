namespace Star
{
	/// <summary>
	/// シーンをまたいで受け渡すパラメータ.
	/// </summary>
	public class GameGlobalParameter
	{
		// メニューでライブラリのイベント回想から始める時の指定.
		public class MenuLibADVParameter
		{
			public int m_LibraryListID;
			public int m_AdvID;
		}

		public bool IsMenuBackToHome { get; set; }			// メニューの戻り先がホーム.
		public bool IsMenuFriendStart { get; set; }			// メニューをフレンドから開始.
		public bool IsMenuLibraryStart { get; set; }		// メニューをライブラリから開始.
		public MenuLibADVParameter MenuLibADVParam { get; set; }
		public long RoomPlayerID { get; set; } = -1;		// 訪問するルームのプレイヤー(-1:自分).
	}
}
