/*
 * Runs the room's start-up sequence as a state of RoomMain, advancing one step per OnStateUpdate
 * call and returning -1 until it finishes. It first waits for GameSystem to be available, shows
 * the loading UI, hooks the back button, opens the global UI and starts the town BGM if needed.
 * Then it loads and activates the RoomUI and RoomShopListUI child scenes in turn. Next it
 * initializes and prepares the owner's builder for the chosen player, and retries InitializeUI
 * until it succeeds. Finally it returns the Main state ID. OnStateEnter must reset m_Step for the
 * sequence to run again.
 */
using UnityEngine;
using Star.UI.Room;
using Star.UI.Global;
using Star.UI.Edit;

namespace Star
{
    /// <summary>
    /// ルームの初期化
    /// </summary>
    public class RoomState_Init : RoomState
    {
        /// <summary>
        /// The steps are taken in declaration order, with at most one transition per update.
        /// </summary>
        enum eStep
        {
            /// <summary>
            /// After End the step becomes None. No case matches it, so later updates return -1
            /// until OnStateEnter runs again.
            /// </summary>
            None = -1,

            First = 0,
            UIPrepare_Start,
            UIPrepare_Processing,

            ShopUIPrepare_Start,
            ShopUIPrepare_Processing,

            /// <summary>
            /// 家具読み込み
            /// </summary>
			BuilderPrepare_Start,
			BuilderPrepare_Processing,

            UIStart,
            End,
		}

		private eStep m_Step = eStep.None;

		public RoomState_Init( RoomMain owner ) : base( owner ) {;}

		public override int GetStateID(){
			return (int)eStateID.Init;
		}
        /// <summary>
        /// Restarts the sequence from First on each entry.
        /// </summary>
        public override void OnStateEnter(){
			m_Step = eStep.First;
		}

		public override void OnStateExit(){
        }

        public override void OnDispose(){

        }

        /// <summary>
        /// Returns -1 to stay in this state, or the ID of the next state once the sequence
        /// completes.
        /// </summary>
        public override int OnStateUpdate()
        {
            switch(m_Step)
            {
                case eStep.First:
                    // Polled every frame until GameSystem exists and reports itself available.
                    if (GameSystem.Inst == null || GameSystem.Inst.IsAvailable() == false)
                        break;

                    GameSystem.Inst.LoadingUI.OpenQuickIfNotDisplay();

                    // バックボタン押下時のコールバック
                    GameSystem.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
                    // トップリンクを表示
                    GameSystem.Inst.GlobalUI.Open();

                    eSoundBgmListDB bgmId = TownUtility.GetTownBgmID();
                    // A BGM that is already playing is left running rather than restarted.
                    if( GameSystem.Inst.SoundMng.IsPlayingBGM(bgmId) == false )
                    {
                        GameSystem.Inst.SoundMng.PlayBGM(bgmId);
                    }

                    m_Step = eStep.UIPrepare_Start;
                    break;

                // メインUIの取得
                case eStep.UIPrepare_Start:
                    SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(
                        SceneDefine.eChildSceneID.RoomUI,
                        true
                    );

                    m_Step = eStep.UIPrepare_Processing;
                    break;

                // UI読み込み待ち
                case eStep.UIPrepare_Processing:
                    // Polled until the async load completes. Activation happens only then, and the
                    // shop UI load starts next frame.
                    if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(SceneDefine.eChildSceneID.RoomUI))
                    {
                        SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(SceneDefine.eChildSceneID.RoomUI);
                        m_Step = eStep.ShopUIPrepare_Start;
                    }
                    break;

                // RoomShopListUIの取得
                case eStep.ShopUIPrepare_Start:
                    SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(
                        SceneDefine.eChildSceneID.RoomShopListUI,
                        true
                    );

                    m_Step = eStep.ShopUIPrepare_Processing;
                    break;

                // RoomShopListUI読み込み待ち
                case eStep.ShopUIPrepare_Processing:
                    if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(SceneDefine.eChildSceneID.RoomShopListUI))
                    {
                        SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(SceneDefine.eChildSceneID.RoomShopListUI);
                        m_Step = eStep.BuilderPrepare_Start;
                    }
                    break;

                case eStep.BuilderPrepare_Start:

                    // The builder is initialized before the player ID is chosen and
                    // Builder.Prepare is called.
                    m_Owner.InitializeBuilder();

                    {
                        // Defaults to the logged-in user's own ID.
                        long playerID = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserData.ID;

                        // マッチングからのアクセス
                        if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.RoomPlayerID != -1) {
                            playerID = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.RoomPlayerID;
                            SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.RoomPlayerID = -1;
                            m_Owner.PlayerID = playerID; // ビルダーにマルチフラグを建てるため、PlayerIDがセットされていることが前提。
                        } else {
                            // For the user's own room, the owner's PlayerID is -1 while the
                            // builder still prepares with the user's ID.
                            m_Owner.PlayerID = -1L;
                        }

                        // 配置物
                        m_Owner.Builder.Prepare( playerID, true );
                    }

                    m_Step = eStep.BuilderPrepare_Processing;
                    break;

                // 配置物読み込み待ち
                case eStep.BuilderPrepare_Processing:
                    // Waits while the builder reports it is still preparing.
                    if (m_Owner.Builder.IsPreparing())
                        break;

                    m_Step = eStep.UIStart;
                    break;

                // UI初期化
                case eStep.UIStart:
                    // UIの初期化を行う
                    bool isComplete = m_Owner.InitializeUI();
                    // InitializeUI is retried each frame. The loading UI closes only once it
                    // returns true.
                    if(isComplete)
                    {
                        // ロード非表示
                        GameSystem.Inst.LoadingUI.Close();
                        m_Step = eStep.End;
                    }
                    break;

                case eStep.End:
                    // Runs once, and then the state hands over to Main.
                    m_Owner.SetupUIOnRoomStart();

                    m_Step = eStep.None;
                    return (int)eStateID.Main;
            }
            return -1;
        }
        /// <summary>
        /// Only forwards to the base handler. It is the method registered as the back button
        /// callback in the First step.
        /// </summary>
        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            base.OnClickBackButton(isCallFromShortCut);
        }
    }

}
