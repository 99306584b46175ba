/*
 * Runs the building purchase menu as a shop state. It loads and activates the RoomShopListUI child
 * scene, then polls until the menu component can be set up and played in. It waits for the menu to
 * end and picks the next state from the shortcut flag or the menu's transit choice. It then
 * unloads the child scene and returns that state only after the unload finishes. OnStateUpdate
 * returns -1 on every other frame. The back button and menu end both lead to GoToMenuEnd, which
 * plays the menu out.
 */
using UnityEngine.UI;
using UnityEngine; 
using Star.UI.Global;
using Star.UI.Edit;
using Star.UI.Room;

namespace Star
{
    /// <summary>
    /// 建築物購入
    /// </summary>
    public class ShopState_BuildBuy : ShopState
    {

        /// <summary>
        /// ステップ
        /// </summary>
        private enum eStep
        {
            /// <summary>
            /// Final step. No case matches it, so updates return -1 until OnStateEnter resets to
            /// First.
            /// </summary>
            None = -1,

            First = 0,
            LoadStart,
            LoadWait,
            PlayIn,
            Main,
            UnloadChildSceneWait,
        };

        /// <summary>
        /// Null until SetupAndPlayUI finds the menu component. OnDispose clears it again.
        /// </summary>
        private RoomShopListUI m_UI = null;
        private eStep m_Step = eStep.None;
        /// <summary>
        /// The shop list handed to the menu in SetupAndPlayUI.
        /// </summary>
        private RoomObjShopList m_RoomObjShopList = new RoomObjShopList();

		/// <summary>
		/// One ID is used for loading, activating, finding the menu and unloading, so all of them
		/// target the same child scene.
		/// </summary>
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.RoomShopListUI;
        public ShopState_BuildBuy(ShopMain owner) : base(owner) { ;}

        public override int GetStateID()
        {
            return (int)eStateID.BuildBuy;
        }
        public override void OnStateEnter()
        {
            m_Step = eStep.First;
        }
        public override void OnStateExit()
        {
        }

        public override void OnDispose()
        {
            m_UI = null;
        }

        public override int OnStateUpdate()
        {

            switch ( m_Step ) {

                // Starts the async load and moves straight to LoadWait.
                case eStep.First:
                    SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(
                        m_ChildSceneID,
                        true
                    );
                    m_Step = eStep.LoadWait;
                    break;
                case eStep.LoadWait:
                    // Polled each frame. Activation happens only after the additive load
                    // completes.
                    if ( SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene( m_ChildSceneID ) ) {
                        SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene( m_ChildSceneID );    // 子が Additive SceneにロードされたらM版権シーン内にある親を探しに行く。
                        m_Step = eStep.PlayIn;
                    }
                    break;
		
                case eStep.PlayIn:     
                    // SetupAndPlayUI returns false until the menu component is found, so this step
                    // retries every frame.
                    bool is_setup = SetupAndPlayUI();
                    if( is_setup == false ){
                        break;
                    }
                    m_Step = eStep.Main;
                    break;

                case eStep.Main:
                    // Waits until the menu reports that it has ended.
                    if (m_UI.IsMenuEnd())
                    {
                        // A shortcut selection takes priority over the menu's transit choice and
                        // always leads to End.
                        if (GameSystem.Inst.GlobalUI.IsSelectedShortCut)
                            m_NextState = (int)eState.End;
                        else
                        {
                            switch (m_UI.Transit)
                            {
                                case RoomShopListUI.eTransit.Room:
                                    // Choosing Room sets the next scene to Room and stores the
                                    // selected object category and ID in GlobalParam before
                                    // ending.
                                    m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Room;
                                    GameSystem.Inst.GlobalParam.RoomBuyObjCategory = m_UI.ObjListWindow.SelectObjCategory;
                                    GameSystem.Inst.GlobalParam.RoomBuyObjID = m_UI.ObjListWindow.SelectObjID;
                                    m_NextState = (int)eState.End;
                                    break;
                                default:
                                    // Any other transit returns to the shop top.
                                    m_NextState = (int)eStateID.BackToTop;
                                    break;
                            }
                        }

                        // The child scene unload starts on every path out of the menu.
                        SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(m_ChildSceneID);
                        m_Step = eStep.UnloadChildSceneWait;
                    }
                    break;

				case eStep.UnloadChildSceneWait:                
				    // m_NextState is returned only after the unload completes. Until then this
				    // step returns -1.
				    if ( SingletonMonoBehaviour< SceneLoader>.Inst.IsCompleteUnloadChildScene( m_ChildSceneID ) ) {
					    m_Step = eStep.None;
					    return m_NextState;
				    }
				    break;
            }

            return -1;
        }
        /// <summary>
        /// Returns false with no side effects when the menu is not found. Otherwise it plays a
        /// voice, sets up the list in Shop mode, registers the back button callback and plays the
        /// menu in.
        /// </summary>
        private bool SetupAndPlayUI()
        {
            // 建築物購入メニュー
            m_UI = UIUtility.GetMenuComponent<RoomShopListUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);
            if (m_UI == null)
            {
                return false;
            }

            GameSystem.Inst.VoiceCtrl.Request(eSoundCueSheetDB.Voice_Original_003, "voice_210", true);

            m_UI.Setup(m_RoomObjShopList);
            m_UI.SetMode(Star.UI.Room.RoomObjListWindow.eMode.Shop);

            // Registered only after m_UI is set, so GoToMenuEnd can use it when back is pressed.
            GameSystem.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);

            m_UI.PlayIn();

            return true;
        }

        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            // The base handler runs first, then the menu is closed through GoToMenuEnd.
            base.OnClickBackButton(isCallFromShortCut);
            GoToMenuEnd();
        }

        /// <summary>
        /// メニュー終了ボタン押下時のコールバック
        /// </summary>
        private void OnClickButtonCallBack()
        {
            GoToMenuEnd();
        }

        /// <summary>
        /// メニュー終了へ
        /// </summary>
        private void GoToMenuEnd()
        {

            // Closes the scene info and plays the menu out. m_UI must already be set by
            // SetupAndPlayUI.
            GameSystem.Inst.GlobalUI.CloseSceneInfo();
            m_UI.PlayOut();
        }
    }
}
