/*
 * Runs the room screen as a step machine polled once per update. Each update reads and clears the
 * select window's button, acts on it for the current step, then clears the tap ID; a cancel closes
 * the window from any step except BuyWait. Holding goes through RoomBuilder, and every placement
 * change ends in Request_Set, which sends the whole layout. Buying waits in BuyWait for the reply
 * and then places the item with its new manage ID. Selling asks first and only updates the owned
 * list and gold. In a friend's room nothing can be held, moved or put away.
 */
using Galvitia;
using Star.UI;
using Star.UI.Room;

namespace Star
{
    /// <summary>
    /// ルーム本編. リストの配置/購入で配置物を持ち、選択ウィンドウの配置/購入で置く (反転で向きを変え、取消でやめる). 売却は確かめてから.
    /// 置いてある配置物のタップで情報/移動/しまう. 配置はサーバーへ送る. 戻るボタンでタウンへ、ショートカットでその画面へ.
    /// </summary>
    public class RoomState_Main : RoomState
    {
        private enum eStep
        {
            Main,
            ObjList,    // リスト表示中
            Info,       // 置いてある配置物を選択中
            Edit,       // 配置物を持って配置中
            Buy,        // 配置物を持って購入中
            BuyWait,    // 購入の通信待ち
        }

        private eStep m_Step = eStep.Main;
        private UserRoomData.PlacementData m_Selected;  // タップした配置物
        /// <summary>
        /// Data-table entry of m_Selected, read by the Info step.
        /// </summary>
        private RoomObjectListDB_Param m_SelectedParam;
        private RoomObjectListDB_Param m_SellParam;     // 売却する家具

        public RoomState_Main(RoomMain owner) : base(owner) { }

        public override int GetStateID()
        {
            return (int)eStateID.Main;
        }

        public override void OnStateEnter()
        {
            GameSystem.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);

            // ショップで購入を選んで来たら購入から
            GameGlobalParameter globalParam = GameSystem.Inst.GlobalParam;
            // The shop leaves RoomBuyObjID set; it is reset to -1 after one use, even when Hold
            // could not take the item.
            if (globalParam.RoomBuyObjID != -1)
            {
                Hold(eStep.Buy, globalParam.RoomBuyObjCategory, globalParam.RoomBuyObjID);
                globalParam.RoomBuyObjID = -1;
            }
        }

        public override int OnStateUpdate()
        {
            RoomObjListWindow listWindow = m_Owner.RoomUI.ObjListWindow;
            RoomObjSelectWindow selectWindow = m_Owner.RoomUI.SelectWindow;
            RoomBuilder builder = m_Owner.Builder;
            // Read once and cleared at once, so each press is handled in a single update.
            RoomObjSelectWindow.eButton button = selectWindow.SelectButton;
            selectWindow.ResetSelectButton();
            bool isFriend = m_Owner.PlayerID != -1;
            switch (m_Step)
            {
                case eStep.Main:
                    // A list window that has not finished playing out is taken to mean the list is
                    // open.
                    if (!listWindow.IsDonePlayOut)
                    {
                        m_Step = eStep.ObjList;
                    }
                    // 置いてある配置物のタップで情報を開く
                    else if ((m_Selected = builder.GetPlacement(m_Owner.TappedObjMngID)) != null)
                    {
                        m_SelectedParam = RoomObjectListUtil.GetAccessKeyToObjectParam(m_Selected.m_ObjectID);
                        selectWindow.OpenInfo((eRoomObjectCategory)m_SelectedParam.m_Category, m_SelectedParam.m_ID);
                        m_Step = eStep.Info;
                    }
                    break;

                // リストが閉じたら、押されたボタンで配置物を持つか、売却を確かめる
                case eStep.ObjList:
                    if (!listWindow.IsDonePlayOut)
                    {
                        break;
                    }
                    // The step goes back to Main first; Hold below may move it to Edit or Buy,
                    // while a sell confirmation stays in Main.
                    m_Step = eStep.Main;
                    if (listWindow.SelectButton == RoomObjListWindow.eButton.Placement)
                    {
                        Hold(eStep.Edit, listWindow.SelectObjCategory, listWindow.SelectObjID);
                    }
                    else if (listWindow.SelectButton == RoomObjListWindow.eButton.Buy)
                    {
                        Hold(eStep.Buy, listWindow.SelectObjCategory, listWindow.SelectObjID);
                    }
                    else if (listWindow.SelectButton == RoomObjListWindow.eButton.Sell)
                    {
                        ConfirmSell(listWindow.SelectObjCategory, listWindow.SelectObjID);
                    }
                    break;

                // 情報は名前とカテゴリを表示. 移動・しまうはフレンドの部屋では無効
                case eStep.Info:
                    if (button == RoomObjSelectWindow.eButton.Info)
                    {
                        // The text ID is an offset from RoomObjCategoryDesk by the category
                        // number: category 2 reads RoomObjCategoryDesk + 2.
                        GameSystem.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK, m_SelectedParam.m_Name,
                            GameSystem.Inst.DbMng.GetTextCommon(eText_CommonDB.RoomObjCategoryDesk + m_SelectedParam.m_Category));
                    }
                    else if (button == RoomObjSelectWindow.eButton.Move && !isFriend)
                    {
                        builder.HoldPlaced(m_Selected);
                        selectWindow.OpenEdit((eRoomObjectCategory)m_SelectedParam.m_Category, m_SelectedParam.m_ID);
                        m_Step = eStep.Edit;
                    }
                    else if (button == RoomObjSelectWindow.eButton.PutAway && !isFriend)
                    {
                        // The stored object's link is unlocked before the entry leaves the room,
                        // the reverse of LockLinkMngID in Place.
                        UserRoomUtil.GetManageIDToUserRoomObjData(m_Selected.m_ManageID).GetLink(m_Selected.m_ManageID).m_Lock = false;
                        builder.Remove(m_Selected);
                        selectWindow.Close();
                        m_Step = eStep.Main;
                        Request_Set();
                    }
                    break;

                // 置けないマスでは配置・購入できない
                case eStep.Edit:
                case eStep.Buy:
                    // Re-evaluated every update so the place button follows the drag. Placing acts
                    // only in Edit and buying only in Buy, and both are rechecked with
                    // CanPlaceHeld.
                    selectWindow.SetPlaceButtonEnable(builder.CanPlaceHeld());
                    if (button == RoomObjSelectWindow.eButton.Flip)
                    {
                        builder.FlipHeld();
                    }
                    else if (button == RoomObjSelectWindow.eButton.Placement && m_Step == eStep.Edit && builder.CanPlaceHeld())
                    {
                        Place();
                    }
                    else if (button == RoomObjSelectWindow.eButton.Buy && m_Step == eStep.Buy && builder.CanPlaceHeld())
                    {
                        Request_Buy();
                    }
                    break;
            }
            // Cleared every update whatever the step, so a tap made outside Main is dropped.
            m_Owner.TappedObjMngID = -1;

            // 取消で選択ウィンドウを閉じる. 持っている配置物は、新しいものなら外し、移動したものは元へ
            if (button == RoomObjSelectWindow.eButton.Cancel && m_Step != eStep.BuyWait)
            {
                // In Main or Info nothing is held, so this only clears m_Held; in Edit or Buy it
                // undoes the hold.
                builder.ReleaseHeld(true);
                selectWindow.Close();
                m_Step = eStep.Main;
            }
            return m_NextState;
        }

        // リストで選んだ家具を最初の空きマスで持つ. 配置はしまってあるもの、購入はまだ無いもの (管理ID -1)
        private void Hold(eStep step, eRoomObjectCategory category, int objID)
        {
            RoomObjectListDB_Param param = RoomObjectListUtil.GetObjectParam(category, objID);
            // Buying uses manage ID -1 until the server gives one. Placing takes a stored item's
            // manage ID, where -1 means none is left.
            long mngID = step == eStep.Buy ? -1 : UserRoomUtil.GetRemainMngID(category, objID);
            // Nothing happens in a friend's room, when there is no stored item to place, or when
            // HoldNew finds no free cell.
            if (m_Owner.PlayerID != -1 || (step == eStep.Edit && mngID == -1) || !m_Owner.Builder.HoldNew(mngID, param.m_DBAccessID))
            {
                return;
            }
            if (step == eStep.Edit)
            {
                m_Owner.RoomUI.SelectWindow.OpenEdit(category, objID);
            }
            else
            {
                m_Owner.RoomUI.SelectWindow.OpenBuy(category, objID);
            }
            m_Step = step;
        }

        // 持っている配置物を置いて、部屋をサーバーへ送る
        private void Place()
        {
            UserRoomData.PlacementData held = m_Owner.Builder.Held;
            // Locks the stored object's link to this manage ID; for a purchase this is the ID set
            // in OnResponse_Buy.
            UserRoomUtil.GetManageIDToUserRoomObjData(held.m_ManageID).LockLinkMngID(held.m_ManageID);
            // Released without cancel, so the entry keeps its cell and direction.
            m_Owner.Builder.ReleaseHeld(false);
            m_Owner.RoomUI.SelectWindow.Close();
            m_Step = eStep.Main;
            Request_Set();
        }

        private void Request_Set()
        {
            NetworkQueueManager.Request(RoomRequest.Set(m_Owner.Builder.GetRoomData(), OnResponse_Set));
            GameSystem.Inst.ConnectingIcon.Open();
        }

        private void OnResponse_Set(MeigewwwParam wwwParam)
        {
            RoomResponseTypes.Set response = RoomResponse.Set(wwwParam);
            // Null means Parse already showed the transport error; on success nothing more is
            // done.
            if (response != null && response.GetResult() != WWWTypes.ResultCode.SUCCESS)
            {
                APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
            }
        }

        private void Request_Buy()
        {
            RoomRequestTypes.RoomObject param = new RoomRequestTypes.RoomObject();
            // The held entry's object ID is the DB access ID that Hold passed to HoldNew.
            param.roomObjectId = m_Owner.Builder.Held.m_ObjectID;
            NetworkQueueManager.Request(RoomRequest.ObjectBuy(param, OnResponse_Buy));
            GameSystem.Inst.ConnectingIcon.Open();
            // BuyWait has no case in the update switch and blocks cancel, so the held item stays
            // held until the reply arrives.
            m_Step = eStep.BuyWait;
        }

        // 買えたら新しい管理IDで置く. 買えなければ持ったまま
        private void OnResponse_Buy(MeigewwwParam wwwParam)
        {
            RoomResponseTypes.RoomObject response = RoomResponse.RoomObject(wwwParam);
            // Set back to Buy before checking, so on failure the item is still held and can be
            // bought again or cancelled.
            m_Step = eStep.Buy;
            if (ApplyRoomObjects(response))
            {
                // The server's manage ID replaces -1 before Place locks and sends it.
                m_Owner.Builder.Held.m_ManageID = response.managedRoomObjectId;
                Place();
            }
        }

        private void ConfirmSell(eRoomObjectCategory category, int objID)
        {
            DatabaseManager db = GameSystem.Inst.DbMng;
            // Kept in a field because OnConfirmSell runs later from the dialog callback.
            m_SellParam = RoomObjectListUtil.GetObjectParam(category, objID);
            GameSystem.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.YES_NO, db.GetTextMessage(eText_MessageDB.RoomObjSellConfirmTitle),
                db.GetTextMessage(eText_MessageDB.RoomObjSellConfirm, m_SellParam.m_Name, UIUtility.GoldValueToString(m_SellParam.m_SellAmount)), null, OnConfirmSell);
        }

        private void OnConfirmSell(int answer)
        {
            // Only answer 0 goes on to sell; any other answer ends here.
            if (answer != 0)
            {
                return;
            }
            RoomRequestTypes.RoomObject param = new RoomRequestTypes.RoomObject();
            param.roomObjectId = m_SellParam.m_DBAccessID;
            // The sell reply only updates the owned list and gold; the room layout is neither
            // changed nor sent.
            NetworkQueueManager.Request(RoomRequest.ObjectSell(param, (MeigewwwParam wwwParam) => ApplyRoomObjects(RoomResponse.RoomObject(wwwParam))));
            GameSystem.Inst.ConnectingIcon.Open();
        }

        // 購入・売却の結果: 持っている家具に合わせ、所持ゴールドを更新. 失敗はそのメッセージ
        private bool ApplyRoomObjects(RoomResponseTypes.RoomObject response)
        {
            if (response == null)
            {
                // Null means Parse already showed the transport error.
                return false;
            }
            if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
            {
                APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
                return false;
            }
            WWWComUtil.SetRoomObjectList(response.playerRoomObjects, false, true);
            GameSystem.Inst.UserDataMng.UserData.Gold = response.gold;
            return true;
        }

        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            base.OnClickBackButton(isCallFromShortCut);
            // Runs after the base handler, so a held item that was never placed is removed or
            // moved back.
            m_Owner.Builder.ReleaseHeld(true);    // 置いていないものは部屋に残さない
            // From a shortcut the next scene ID is left as it was; only a plain back press sets
            // Town.
            if (isCallFromShortCut == false)
            {
                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
            }
            // End maps to CommonState_Final in RoomMain.ChangeState.
            m_NextState = (int)eState.End;
        }
    }
}
