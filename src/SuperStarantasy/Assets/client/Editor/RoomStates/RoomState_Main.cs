using Star.UI.Room;

namespace Star
{
    /// <summary>
    /// ルーム本編. リストの配置/購入で選択ウィンドウを開き、取消で閉じる. 戻るボタンでタウンへ、ショートカットでその画面へ.
    /// </summary>
    public class RoomState_Main : RoomState
    {
        private enum eStep
        {
            Main,
            ObjList,    // リスト表示中
        }

        private eStep m_Step = eStep.Main;

        public RoomState_Main(RoomMain owner) : base(owner) { }

        public override int GetStateID()
        {
            return (int)eStateID.Main;
        }

        public override void OnStateEnter()
        {
            GameSystem.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
        }

        public override int OnStateUpdate()
        {
            RoomObjListWindow listWindow = m_Owner.RoomUI.ObjListWindow;
            RoomObjSelectWindow selectWindow = m_Owner.RoomUI.SelectWindow;
            switch (m_Step)
            {
                case eStep.Main:
                    if (!listWindow.IsDonePlayOut)
                    {
                        m_Step = eStep.ObjList;
                    }
                    break;

                // リストが閉じたら、押されたボタンで選択ウィンドウを開く
                case eStep.ObjList:
                    if (!listWindow.IsDonePlayOut)
                    {
                        break;
                    }
                    m_Step = eStep.Main;
                    if (listWindow.SelectButton == RoomObjListWindow.eButton.Placement)
                    {
                        selectWindow.OpenEdit(listWindow.SelectObjCategory, listWindow.SelectObjID);
                    }
                    else if (listWindow.SelectButton == RoomObjListWindow.eButton.Buy)
                    {
                        selectWindow.OpenBuy(listWindow.SelectObjCategory, listWindow.SelectObjID);
                    }
                    break;
            }

            // 取消で選択ウィンドウを閉じる
            if (selectWindow.SelectButton == RoomObjSelectWindow.eButton.Cancel)
            {
                selectWindow.ResetSelectButton();
                selectWindow.Close();
            }
            return m_NextState;
        }

        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            base.OnClickBackButton(isCallFromShortCut);
            if (isCallFromShortCut == false)
            {
                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
            }
            m_NextState = (int)eState.End;
        }
    }
}
