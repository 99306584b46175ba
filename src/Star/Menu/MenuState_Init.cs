/*
 * Prepares the menu on entry. Once the game system is available, it loads the NPC character
 * display child scene and starts the town BGM if that is not already playing. It then activates
 * the scene, opens the menu background and waits for all background loads. It stores the NPC UI on
 * the owner, closes the loading screen and, once that finishes, picks the first menu state from
 * global flags. That choice also fixes the owner's launch value and sets the back-to-home flag.
 */
using Star.UI.BackGround;

namespace Star
{
	public class MenuState_Init : MenuState
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			Load_Wait,
			Load_WaitBG,		// BG読み込み待ち.
			SetupUI,
			End,
		}

		private eStep m_Step = eStep.None;
		
		// メニューで使うシーンを固定で認識しておく.
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.NPCCharaDisplayUI;

		public MenuState_Init(MenuMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return MenuMain.STATE_INIT;
		}

		public override void OnStateEnter()
		{
			this.m_Step = eStep.First;
		}

		public override void OnStateExit()
		{

		}

		public override void OnDispose()
		{
		}

		public override int OnStateUpdate()
		{
			switch( this.m_Step )
			{
				case eStep.First:
				{
					// Waits here, loading nothing, until the game system exists and reports
					// available.
					if( SingletonMonoBehaviour<GameSystem>.Inst == null
					|| !SingletonMonoBehaviour<GameSystem>.Inst.IsAvailable() )
					{
						break;
					}

					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync( this.m_ChildSceneID, true );

					// BGM再生.
					eSoundBgmListDB bgmId = TownUtility.GetTownBgmID();
					if(SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.IsPlayingBGM(bgmId) == false)
					{
						SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.PlayBGM(bgmId);
					}

					this.m_Step = eStep.Load_Wait;
				}
				break;

				case eStep.Load_Wait:
				{
					if( SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene( this.m_ChildSceneID ) == true )
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene( this.m_ChildSceneID );

						// 背景画像表示.
						SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Open(UIBackGroundManager.eBackGroundOrderID.Low, UIBackGroundManager.eBackGroundID.Menu, false);

						this.m_Step = eStep.Load_WaitBG;
					}
				}
				break;

				case eStep.Load_WaitBG:
				{
					if(SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.IsLoadingAny() == true)
					{
						break;
					}
					this.m_Step = eStep.SetupUI;
				}
				break;

				case eStep.SetupUI:
				{
					bool isSuccess = this.SetupUI();

					// If the NPC UI component is not found yet, the step is retried next frame and
					// the loading screen stays open.
					if( !isSuccess )
					{
						break;
					}

					SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.Close();

					this.m_Step = eStep.End;
				}
				break;

				case eStep.End:
				{
					// ローディング表示中は何もしない.
					if( SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.IsComplete() == false )
					{
						break;
					}

					this.m_Step = eStep.None;

					// Cleared first, so only the branches below can set it; the plain top route
					// leaves it false.
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuBackToHome = false;

					// Checked in priority order: friend start, library start, a pending library
					// ADV parameter, then the top menu. Both start flags are cleared once used.
					if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuFriendStart == true)
					{
						this.m_Owner.SetLaunchChildScene(MenuMain.eLaunchChildScene.Friend);
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuFriendStart = false;
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuBackToHome = true;
						return MenuMain.STATE_MENU_FRIEND;
					}
					if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuLibraryStart == true)
					{
						this.m_Owner.SetLaunchChildScene(MenuMain.eLaunchChildScene.Library);
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuLibraryStart = false;
						// SetLaunchChildScene only takes effect while the launch value is
						// AllowChange, so back-to-home is set only if Library actually became the
						// launch value. For example, a Top value kept from before an ADV trip
						// stays Top, and back-to-home stays false.
						if(this.m_Owner.GetLaunchChildScene() == MenuMain.eLaunchChildScene.Library)
							SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuBackToHome = true;
						return MenuMain.STATE_MENU_LIBRARY;
					}
					if(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.MenuLibADVParam != null)
					{
						this.m_Owner.SetLaunchChildScene(MenuMain.eLaunchChildScene.LibraryEvent);
						// A Library launch value kept from earlier also sets back-to-home; any
						// other kept value leaves it false.
						if(this.m_Owner.GetLaunchChildScene() == MenuMain.eLaunchChildScene.LibraryEvent ||
							this.m_Owner.GetLaunchChildScene() == MenuMain.eLaunchChildScene.Library)
							SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuBackToHome = true;
						return MenuMain.STATE_MENU_LIBRARY_EVENT;
					}

					this.m_Owner.SetLaunchChildScene(MenuMain.eLaunchChildScene.Top);
					return MenuMain.STATE_MENU_TOP;
				}

				default:
					break;
			}

			return -1;
		}
		private bool SetupUI()
		{
			this.m_Owner.m_NpcUI = UIUtility.GetMenuComponent<Star.UI.NPCCharaDisplayUI>( SceneDefine.CHILD_SCENE_INFOS[ this.m_ChildSceneID ].m_SceneName );

			if( this.m_Owner.m_NpcUI == null )
			{
				return false;
			}

			this.m_Owner.m_NpcUI.Setup();

			return true;
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			// 基底クラスのSE再生処理(MenuStateBase).
			base.OnClickBackButton(isCallFromShortCut);
		}
	}
}
