/*
 * Owns the menu's state objects: Start requests the init state, and ChangeState builds the state
 * object for the pending next-state ID. m_InstState records how far the start, first-init,
 * hand-over and destroy phases have got. A static launch value, shared by every instance, holds
 * which screen the menu was opened into. It is seeded on first init, fixed by the first
 * SetLaunchChildScene call, and cleared on leaving unless the next scene is MoviePlay or ADV.
 * Destroy closes the low-order background and returns to the title when the next scene is Title.
 */
using Star.UI;
using Star.UI.BackGround;
using Star.UI.Menu;

namespace Star
{
	public class MenuMain : GameStateMain
	{
		public enum eMenuMainInstanceState
		{
			Invalid = 0,			// 無効値

			StartFunc,              // Start関数
			EndStartFunc,           // Start関数 完了

			FirstInitState,			// 初回時処理
			Idle,					// 待機中

			CommonStateFinal,		// 次画面譲渡処理
			EndCommonStateFinal,    // 次画面譲渡処理 完了

			DestroyFunc,            // OnDestroy関数
			EndDestroyFunc,         // OnDestroy関数 完了
		}

		public enum eLaunchChildScene
		{
			Invalid = 0,			
			AllowChange,			
			Top,
			Friend,
			Library,
			LibraryEvent,
		}

		// ステート.
		public const int STATE_INIT = 0;    // 初期化.
		public const int STATE_MENU_TOP = 1;    // メニュートップ.
		public const int STATE_MENU_USERINFO = 2;    // ユーザー情報.
		public const int STATE_MENU_FRIEND = 3;    // フレンド.
		public const int STATE_MENU_LIBRARY = 4;    // ライブラリ.
		public const int STATE_MENU_HELP = 5;    // ヘルプ.
		public const int STATE_MENU_OPTION = 6;    // オプション.
		public const int STATE_MENU_NOTIFICATION = 7;    // お知らせ.
		public const int STATE_MENU_OFFICIALSITE = 8;    // 公式サイト.
		public const int STATE_MENU_TWITTER = 9;    // Twitter
		public const int STATE_MENU_TITLE = 11;	// タイトル.
		public const int STATE_MENU_LIBRARY_TITLE = 12;// ギャラリー
		public const int STATE_MENU_LIBRARY_EVENT = 13;	// イベントストーリー回想.
		public const int STATE_MENU_LIBRARY_ORIGINALCHARA = 14;// オリジナルキャラ回想.
		public const int STATE_MENU_PLAYER_MOVE_CONFIGURATION = 15;// プレイヤー移動設定. 
		public const int STATE_MENU_PURCHASE_HISTORY = 16; // 支払い履歴

		public NPCCharaDisplayUI m_NpcUI;
		private eMenuMainInstanceState m_InstState;
		/// <summary>
		/// Null means unset. Because it is static, it survives the menu object being destroyed and
		/// recreated, for example across a trip to ADV and back.
		/// </summary>
		static eLaunchChildScene? launchChildScene;
		public Star.UI.Menu.MenuLibraryWordUI.eMode LibraryStartMode { get; set; }

		private void Start()
		{
			m_InstState = eMenuMainInstanceState.StartFunc;
			this.SetNextState(STATE_INIT);

			m_InstState = eMenuMainInstanceState.EndStartFunc;
		}

		private void OnDestroy()
		{
			m_InstState = eMenuMainInstanceState.DestroyFunc;
			this.m_NpcUI = null;
			m_InstState = eMenuMainInstanceState.EndDestroyFunc;
		}

		protected override void Update()
		{
			base.Update();
		}

		public override GameStateBase ChangeState(int stateID)
		{
			// Selects the state from the pending m_NextStateID; an ID with no case yields null.
			switch (this.m_NextStateID)
			{
				//初回時処理.
				case STATE_INIT:
					m_InstState = eMenuMainInstanceState.FirstInitState;
					{
						// Seeds the launch value only when it is unset, so a value kept from an
						// earlier visit survives re-initialisation.
						if(launchChildScene == null)
							launchChildScene = eLaunchChildScene.AllowChange;
					}
					m_InstState = eMenuMainInstanceState.Idle;
					return new MenuState_Init(this);

				case STATE_MENU_TOP:
					return new MenuState_Top(this);

				case STATE_MENU_USERINFO:
					return new MenuState_UserInfomation(this);

				case STATE_MENU_FRIEND:
					return new MenuState_Friend(this);

				case STATE_MENU_LIBRARY:
					return new MenuState_Library(this);

				case STATE_MENU_OPTION:
					return new MenuState_Option(this);

				case STATE_MENU_NOTIFICATION:
					return new MenuState_Notification(this);

				case STATE_MENU_HELP:
					return new MenuState_Help(this);

				// 公式サイトへ.
				// Twitterへ.
				case STATE_MENU_OFFICIALSITE:
				// Leaving for the official site, Twitter or the title all go through
				// CommonState_Final.
				case STATE_MENU_TWITTER:
				case STATE_MENU_TITLE:
					return new CommonState_Final(this);

				case STATE_MENU_LIBRARY_TITLE:
					return new MenuState_LibraryTitle(this);

				case STATE_MENU_LIBRARY_EVENT:
					return new MenuState_LibraryEvent(this);

				case STATE_MENU_LIBRARY_ORIGINALCHARA:
					return new MenuState_LibraryOriginalChara(this);

				case STATE_MENU_PLAYER_MOVE_CONFIGURATION:
					return new MenuState_PlayerMoveConfiguration(this);

				case STATE_MENU_PURCHASE_HISTORY:
					return new MenuState_PurchaseHistory(this);

				case (int)eState.End:
					m_InstState = eMenuMainInstanceState.CommonStateFinal;
					// Keeps the launch value only when going to MoviePlay or ADV. Any other scene
					// clears it, so the next visit seeds AllowChange again.
					if (this.NextTransitSceneID != SceneDefine.eSceneID.MoviePlay && this.NextTransitSceneID != SceneDefine.eSceneID.ADV)
					{
						launchChildScene = null;
					}
					m_InstState = eMenuMainInstanceState.EndCommonStateFinal;
					return new CommonState_Final(this);
				default:
					return null;
			}
		}

		public override void Destroy()
		{
			SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Close(UIBackGroundManager.eBackGroundOrderID.Low);
			if(this.NextTransitSceneID == SceneDefine.eSceneID.Title)
			{
				APIUtility.ReturnTitle(false);
			}
		}

		public eMenuMainInstanceState GetInstState()
		{
			return m_InstState;
		}
		public void SetLaunchChildScene(eLaunchChildScene launchScene)
		{
			// Only AllowChange can be replaced, so the first call after seeding wins: AllowChange
			// then Library gives Library, and a later call with Top leaves Library. Nothing
			// changes while the value is unset.
			if(launchChildScene == null || launchChildScene != eLaunchChildScene.AllowChange)
				return;
			launchChildScene = launchScene;
		}
		public eLaunchChildScene GetLaunchChildScene()
		{
			// Reports Invalid while unset.
			if(launchChildScene == null)
				return eLaunchChildScene.Invalid;
			return (eLaunchChildScene)launchChildScene;
		}

		public override bool IsCompleteDestroy()
		{
			return true;
		}

	}
}
