/*
 * Runs the master orb equip screen: it loads and activates the MasterEquipUI child scene, sets the
 * UI up, and waits for the menu to end before unloading the scene and returning the next state.
 * Leaving goes through the global back button. If the orb selected in the UI differs from the
 * equipped one, a Masterorbset request is sent and the UI plays out only after a successful
 * response; otherwise it plays out at once. The requested ID is kept in a field so the response
 * handler can mark which local orb record is equipped.
 */
namespace Star {
    public class EditState_MasterEquip : EditState {
        private enum eStep
        {
            None = -1,

            First = 0,
            LoadWait,
            PlayIn,
            Main,

            UnloadChildSceneWait,
        }

        /// <summary>
        /// Set by SetupAndPlayUI when found, cleared in OnDispose.
        /// </summary>
        public Star.UI.Edit.MasterEquipUI m_UI;

        private eStep m_Step = eStep.None;
        /// <summary>
        /// Used for load, activation and unload. SetupAndPlayUI looks up the scene name with the
        /// MasterEquipUI ID directly, which is the same value here.
        /// </summary>
        private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.MasterEquipUI;

        // 装備マスターオーブID.
        private long m_RequestEquipMasterOrbMngID = -1;

        public EditState_MasterEquip(EditMain owner) : base(owner)
        {
        }

        public override int GetStateID()
        {
            return (int)EditMain.eState.MasterEquip;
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
            switch (m_Step)
            {
                case eStep.First:
                    {
                        SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(m_ChildSceneID, true);
                        m_Step = eStep.LoadWait;
                    }
                    break;

                case eStep.LoadWait:
                    {
                        if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(m_ChildSceneID))
                        {
                            SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(m_ChildSceneID);
                            m_Step = eStep.PlayIn;
                        }
                    }
                    break;

                case eStep.PlayIn:
                    {
                        // Stays in PlayIn and retries on the next update while the UI is missing.
                        if (SetupAndPlayUI() == false)
                        {
                            break;
                        }

                        m_Step = eStep.Main;
                    }
                    break;

                case eStep.Main:
                    {
                        if (m_UI.IsMenuEnd())
                        {
                            // The shortcut takes priority; otherwise leaving always goes to the
                            // edit top state.
                            if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
                            {
                                m_NextState = GameStateMain.STATEID_FINAL;
                            }
                            else
                            {
                                m_NextState = (int)EditMain.eState.Top;
                            }

                            // The chosen state ID waits in m_NextState until the unload finishes.
                            SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(m_ChildSceneID);
                            m_Step = eStep.UnloadChildSceneWait;
                        }
                    }
                    break;

                case eStep.UnloadChildSceneWait:
                    {
                        if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(m_ChildSceneID))
                        {
                            m_Step = eStep.None;

                            return m_NextState;
                        }
                    }
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Returns false, with nothing changed, while MasterEquipUI is not found. On success it
        /// sets the UI up, points the global back button at this state, sets the header and plays
        /// the UI in.
        /// </summary>
        public bool SetupAndPlayUI()
        {
            m_UI = UIUtility.GetMenuComponent<Star.UI.Edit.MasterEquipUI>(SceneDefine.CHILD_SCENE_INFOS[SceneDefine.eChildSceneID.MasterEquipUI].m_SceneName);

            if (m_UI == null)
            {
                return false;
            }

            m_UI.Setup();

            // 共通UI
            SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
            SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(Star.UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Back, eSceneInfo.MasterEquip);

            m_UI.PlayIn();

            return true;
        }

        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            base.OnClickBackButton(isCallFromShortCut);

            // 現在のマスターオーブと現在選択しているマスターオーブが違っていたら通信.
            if (SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetEquipUserMasterOrbMngID() != m_UI.CurrentEquipMasterOrbMngID)
            {
                // Sends the UI's current choice. The menu ends only from the response handler, and
                // only on success.
                Request_MasterOrbSet(m_UI.CurrentEquipMasterOrbMngID, OnResponse_MasterOrbSet);
            }
            else
            {
                // The selection matches the equipped orb, so no request is sent and the menu ends
                // right away.
                GoToMenuEnd();
            }
        }

        private void GoToMenuEnd()
        {
            SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.CloseSceneInfo();

            m_UI.PlayOut();
        }

        /// <summary>
        /// 装備マスターオーブを設定する
        /// </summary>
        public void Request_MasterOrbSet(long equipMasterOrbMngID, Galvitia.MeigewwwParam.Callback callback)
        {
            PlayerRequestTypes.Masterorbset param = new PlayerRequestTypes.Masterorbset();
            param.managedMasterOrbId = equipMasterOrbMngID;

            // リクエストした装備マスターオーブ.
            m_RequestEquipMasterOrbMngID = equipMasterOrbMngID;

            // The requested ID is stored before the request is queued, because
            // OnResponse_MasterOrbSet reads it to update the local records.
            Galvitia.MeigewwwParam wwwParam = PlayerRequest.Masterorbset(param, callback);
            Galvitia.NetworkQueueManager.Request(wwwParam);

            SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
        }

        private void OnResponse_MasterOrbSet(Galvitia.MeigewwwParam wwwParam)
        {
            PlayerResponseTypes.Masterorbset response = PlayerResponse.Masterorbset(wwwParam);
            // If the parsed response is null, handling returns with nothing updated and the menu
            // left open.
            if (response == null)
            {
                return;
            }

            WWWTypes.ResultCode resultCode = response.GetResult();

            switch (resultCode)
            {
                case WWWTypes.ResultCode.SUCCESS:
                    {
                        var udm = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;

                        // マスターオーブの装備状況を更新する.
                        for (int i = 0; i < udm.UserMasterOrbDatas.Count; i++)
                        {
                            // Sets IsEquip true only on the record whose MngID equals the
                            // requested ID and false on all others. For example, records 5, 7 and
                            // 9 with request 7 become false, true, false; if none match, all
                            // become false.
                            udm.UserMasterOrbDatas[i].IsEquip = udm.UserMasterOrbDatas[i].MngID == m_RequestEquipMasterOrbMngID;
                        }

                        // The menu ends only after the server has accepted the change.
                        GoToMenuEnd();
                    }
                    break;

                default:
                    {
                        // Any failure shows an OK error window and leaves the menu open, so the
                        // back button can be pressed again.
                        APIUtility.ShowErrorWindowOk(resultCode.ToMessageString());
                    }
                    break;
            }
        }
    }

}
