/*
 * Holds values that one scene sets and a later scene reads. These include where the menu starts,
 * which room or room object to open, the party-edit state, and the next ADV or movie together with
 * the scene to go to after it. Most are plain auto-properties. The ADV and movie values have
 * private setters and change only through SetAdvParam and SetMoviePlayParam, which set the related
 * values together.
 */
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
		public eRoomObjectCategory RoomBuyObjCategory { get; set; }	// ショップで購入を選んだ部屋オブジェクト (ルームを購入で開く).
		/// <summary>
		/// Used together with RoomBuyObjCategory.
		/// </summary>
		public int RoomBuyObjID { get; set; } = -1;			// その ID (-1:なし).

		// 編成.
		public System.Collections.Generic.List<UserBattlePartyData> SavedPartyData { get; set; }	// 編成に入った時のパーティ(戻す用).
		public bool IsDirtyPartyEdit { get; set; }			// 未送信の編成がある.
		public long SelectedCharaMngID { get; set; } = -1;	// 選んだキャラ.
		public int SelectedPartyMemberIndex { get; set; }	// 選んだパーティのスロット.

		// ホーム.
		public bool IsOccurredOpenInfo { get; set; }			// このプレイでお知らせを開いた.
		public float RefreshBadgeTimeSec { get; set; }		// バッジ更新までの秒.

		// 次に再生するADVと、その後の遷移先.
		public int AdvID { get; private set; } = -1;
		public SceneDefine.eSceneID AdvToNextSceneID { get; private set; } = SceneDefine.eSceneID.None;
		public bool AdvOnlyQuest { get; private set; }		// ADVだけのクエスト.

		/// <summary>
		/// isOnlyQuest defaults to false, so a call that leaves it out also clears an earlier true
		/// value.
		/// </summary>
		public void SetAdvParam(int advID, SceneDefine.eSceneID nextSceneID, bool isOnlyQuest = false)
		{
			AdvID = advID;
			AdvToNextSceneID = nextSceneID;
			AdvOnlyQuest = isOnlyQuest;
		}

		// 次に再生するムービーと、その後の遷移先.
		public string MovieFileName { get; private set; }
		public SceneDefine.eSceneID MovieToNextSceneID { get; private set; } = SceneDefine.eSceneID.None;

		/// <summary>
		/// Both values stay set until the next call.
		/// </summary>
		public void SetMoviePlayParam(string fileName, SceneDefine.eSceneID nextSceneID)
		{
			MovieFileName = fileName;
			MovieToNextSceneID = nextSceneID;
		}

		// クエストシーンに入る時の指定.
		public enum eQuestStartMode
		{
			None,
			List,		// クエストリストから.
		}

		public bool IsRequestAPIWhenEnterQuestScene { get; set; }	// 入った時にクエストリストを取り直す.
		public bool QuestFirstCleared { get; set; }			// 直前のクエストが初クリア.
		public eQuestStartMode QuestStartMode { get; set; }
		public int SelectedSupportPartyIndex { get; set; }	// 選んだサポートパーティ.
	}
}
