/*
 * Drives the room scene, where PlayerID -1 means the own room. It starts in Init, and ChangeState
 * maps the Init, Main and End IDs to their state objects. It creates the builder and finds both
 * room UIs, then passes taps and drags on to the builder for the states to act on.
 */
using Star.UI.Room;

namespace Star
{
    /// <summary>
    /// ルーム (自分の部屋、フレンドの部屋)
    /// </summary>
    public class RoomMain : GameStateMain
    {
        private RoomShopListUI m_ShopUI;
        /// <summary>
        /// A single shop list shared by RoomUI and the shop list UI, given to both in InitializeUI.
        /// </summary>
        private RoomObjShopList m_ShopList = new RoomObjShopList();

        /// <summary>
        /// 部屋の持ち主 (-1:自分)
        /// </summary>
        public long PlayerID { get; set; } = -1;
        public RoomBuilder Builder { get; private set; }
        public RoomUI RoomUI { get; private set; }
        /// <summary>
        /// タップされた配置物の管理ID (-1:なし). ステートが受け取る
        /// </summary>
        public long TappedObjMngID { get; set; } = -1;

        private void Start()
        {
            SetNextState((int)RoomState.eStateID.Init);
        }

        public override GameStateBase ChangeState(int stateID)
        {
            // Chooses by the pending m_NextStateID; any other ID yields null.
            switch (m_NextStateID)
            {
                case (int)RoomState.eStateID.Init:
                    return new RoomState_Init(this);
                case (int)RoomState.eStateID.Main:
                    return new RoomState_Main(this);
                case (int)eState.End:
                    return new CommonState_Final(this);
            }
            return null;
        }

        public void InitializeBuilder()
        {
            Builder = new RoomBuilder(this);
        }

        /// <summary>
        /// UIの取得. 両方見つかれば true
        /// </summary>
        public bool InitializeUI()
        {
            RoomUI = UIUtility.GetMenuComponent<RoomUI>(SceneDefine.CHILD_SCENE_INFOS[SceneDefine.eChildSceneID.RoomUI].m_SceneName);
            m_ShopUI = UIUtility.GetMenuComponent<RoomShopListUI>(SceneDefine.CHILD_SCENE_INFOS[SceneDefine.eChildSceneID.RoomShopListUI].m_SceneName);
            if (RoomUI == null || m_ShopUI == null)
            {
                return false;
            }
            // Setup runs only when both UIs are found, so a false return leaves neither set up.
            RoomUI.Setup(m_ShopList);
            m_ShopUI.Setup(m_ShopList);
            return true;
        }

        /// <summary>
        /// 置いてある配置物のタップ
        /// </summary>
        public void TapObject(long managedRoomObjectId)
        {
            // The ID is only stored here; RoomState_Main reads it on its next update and resets it
            // to -1 every update.
            TappedObjMngID = managedRoomObjectId;
        }

        /// <summary>
        /// 持っている配置物のドラッグ: そのマスへ
        /// </summary>
        public void MoveHeldObject(int x, int y)
        {
            Builder.MoveHeld(x, y);
        }

        public void SetupUIOnRoomStart()
        {
            RoomUI.SetFriendmode(PlayerID != -1);
            RoomUI.PlayIn();
        }
    }
}
