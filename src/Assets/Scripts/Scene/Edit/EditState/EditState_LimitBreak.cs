/*
 * Drives the limit break screen of the edit scene as a step machine that OnStateUpdate advances
 * once per call. It loads and activates the LimitBreakUI child scene, sets the UI up for the
 * character in GlobalParam, waits for the menu to end, then unloads the child scene before
 * returning the next state ID. A limit break button click sends a Characterlimitbreak request. On
 * success, the response handler records the max levels before and after merging the server data,
 * stores them in EditMain.LimitBreakResult and plays the UI out. The back button also plays the UI
 * out, and the flag it sets, together with the shortcut flag, decides which state follows.
 */
namespace Star {
    public class EditState_LimitBreak : EditState {
        /// <summary>
        /// Steps run in their declared order. While the step is None no case matches, so
        /// OnStateUpdate returns -1.
        /// </summary>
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
        /// Set by SetupAndPlayUI once the component is found in the child scene, and cleared in
        /// OnDispose.
        /// </summary>
        public Star.UI.Edit.LimitBreakUI m_UI;

        //メニュー終了時の遷移先
        private bool m_BackButton = false;

        private eStep m_Step = eStep.None;
        /// <summary>
        /// The same ID is used to load, activate, look up by scene name and unload, so all four
        /// calls refer to one child scene.
        /// </summary>
        private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.LimitBreakUI;

        public EditState_LimitBreak(EditMain owner) : base(owner)
        {
        }

        public override int GetStateID()
        {
            return (int)EditMain.eState.LimitBreak;
        }

        public override void OnStateEnter()
        {
            m_Step = eStep.First;
            // Reset on each entry, so a back press from an earlier visit cannot send this visit to
            // the character list.
            m_BackButton = false;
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
                        // The load is asynchronous, so LoadWait polls SceneLoader on each update
                        // until it reports completion.
                        SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(m_ChildSceneID, true);
                        m_Step = eStep.LoadWait;
                    }
                    break;

                case eStep.LoadWait:
                    {
                        if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(m_ChildSceneID))
                        {
                            // Activation happens only after the load completes, and the UI is
                            // looked up only after that, in the PlayIn step.
                            SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(m_ChildSceneID);
                            m_Step = eStep.PlayIn;
                        }
                    }
                    break;

                case eStep.PlayIn:
                    {
                        // Stays in PlayIn and retries on the next update while the LimitBreakUI
                        // component cannot be found.
                        if (SetupAndPlayUI() == false)
                        {
                            break;
                        }

                        m_Step = eStep.Main;
                    }
                    break;

                case eStep.Main:
                    {
                        // In this class the menu end follows GoToMenuEnd calling PlayOut, either
                        // from the back button or from a successful limit break response.
                        if (m_UI.IsMenuEnd())
                        {
                            // A shortcut chosen in the global UI takes priority over both the back
                            // press and the selected button.
                            if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
                            {
                                m_NextState = GameStateMain.STATEID_FINAL;
                            }
                            else if (m_BackButton)
                            {
                                m_NextState = EditMain.STATE_CHARALIST_LIMITBREAK;
                            }
                            else{
                                // With no back press, only the LimitBreak button sets a next
                                // state. Any other SelectButton leaves m_NextState at whatever
                                // value it already held.
                                switch (m_UI.SelectButton)
                                {
                                    case Star.UI.Edit.LimitBreakUI.eButton.LimitBreak:
                                        {
                                            m_NextState = (int)EditMain.eState.LimitBreakResult;
                                        }
                                        break;
                                }
                            }

                            // Unloading starts whichever branch was taken. The chosen state ID
                            // waits in m_NextState until the unload finishes.
                            SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(m_ChildSceneID);
                            m_Step = eStep.UnloadChildSceneWait;
                        }
                    }
                    break;

                case eStep.UnloadChildSceneWait:
                    {
                        if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(m_ChildSceneID))
                        {
                            // Going back to None makes later updates return -1 until OnStateEnter
                            // runs again.
                            m_Step = eStep.None;

                            // A value other than -1 tells the owner to switch state. Every other
                            // update returns -1.
                            return m_NextState;
                        }
                    }
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Returns false, with nothing changed, while LimitBreakUI is missing, and the caller
        /// retries. On success it binds the UI to the selected character, hooks the click handler
        /// and the global back button, sets the scene info header and plays the UI in.
        /// </summary>
        public bool SetupAndPlayUI()
        {
            m_UI = UIUtility.GetMenuComponent<Star.UI.Edit.LimitBreakUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);

            if (m_UI == null)
            {
                return false;
            }

            m_UI.Setup(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID);
            m_UI.OnClickButton += this.OnClickButton;

            // 共通UI
            SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
            SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(Star.UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Back, eSceneInfo.LimitBreak);

            m_UI.PlayIn();

            return true;
        }

        /// <summary>
        /// Runs the base handling, then records the back press so the Main step routes to the limit
        /// break character list. It then starts the play-out that ends the menu.
        /// </summary>
        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            base.OnClickBackButton(isCallFromShortCut);

            m_BackButton = true;

            GoToMenuEnd();
        }

        /// <summary>
        /// Only the LimitBreak button sends a request, passing the UI's selected item index as
        /// itemIndex.
        /// </summary>
        private void OnClickButton()
        {
            switch (m_UI.SelectButton)
            {
                case Star.UI.Edit.LimitBreakUI.eButton.LimitBreak:
                    {
                        Request_LimitBreak(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID, m_UI.SelectButtonIdx, this.OnResponse_LimitBreak);
                    }
                    break;
            }
        }

        /// <summary>
        /// Closes the global scene info window and plays the UI out. The Main step then sees
        /// IsMenuEnd and picks the next state.
        /// </summary>
        private void GoToMenuEnd()
        {
            SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.CloseSceneInfo();

            m_UI.PlayOut();
        }

        /// <summary>
        /// Derives recipeId from a chain of lookups: the management ID gives the user character,
        /// its CharaID gives the chara list record, and that record's limit break recipe ID gives
        /// the limit break record that holds the recipe. The request is queued, the connecting icon
        /// is opened, and the callback receives the response.
        /// </summary>
        public void Request_LimitBreak(long charaMngID, int itemIndex, Galvitia.MeigewwwParam.Callback callback)
        {
            PlayerRequestTypes.Characterlimitbreak param = new PlayerRequestTypes.Characterlimitbreak();
            UserCharacterData userCharaData = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserCharaData(charaMngID);
            CharacterListDB_Param charaParam = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaListDB.GetParam(userCharaData.Param.CharaID);
            CharacterLimitBreakListDB_Param limitBreakParam = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaLimitBreakListDB.GetParam(charaParam.m_LimitBreakRecipeID);

            param.managedCharacterId = charaMngID;
            param.recipeId = limitBreakParam.m_RecipeID;
            param.itemIndex = itemIndex;

            Galvitia.MeigewwwParam wwwParam = PlayerRequest.Characterlimitbreak(param, callback);
            Galvitia.NetworkQueueManager.Request(wwwParam);
            SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
        }

        private void OnResponse_LimitBreak(Galvitia.MeigewwwParam wwwParam)
        {
            // If the parsed response is null, handling stops here with no window and no state
            // change.
            PlayerResponseTypes.Characterlimitbreak response = PlayerResponse.Characterlimitbreak(wwwParam);
            if (response == null)
            {
                return;
            }

            // エラーコードによって処理が変わる場合はここで分岐.
            WWWTypes.ResultCode resultCode = response.GetResult();
            switch (resultCode)
            {
                case WWWTypes.ResultCode.SUCCESS:
                    {
                        UserDataManager userDataMng = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
                        // The character record is read before the merge so that the Before values
                        // below come from the old data.
                        UserCharacterData userCharaData = userDataMng.GetUserCharaData(response.managedCharacter.managedCharacterId);

                        //　リミットブレイク演出用の情報を保存
                        EditMain.LimitBreakResultData data = new EditMain.LimitBreakResultData();
                        data.m_CharaMngID = response.managedCharacter.managedCharacterId;
                        data.m_BeforeMaxLv = userCharaData.Param.MaxLv;
                        data.m_BeforeMaxUniqueSkillLv = userCharaData.Param.UniqueSkillLearnData.SkillMaxLv;
                        // The array has one entry per class skill slot. Slots whose SkillID is -1
                        // stay at 0; for example, slots with IDs 10 and -1 give {that skill's max
                        // level, 0}.
                        data.m_BeforeMaxClassSkillLv = new int[userCharaData.Param.ClassSkillLearnDatas.Count];
                        for (int i = 0; i < userCharaData.Param.ClassSkillLearnDatas.Count; ++i)
                        {
                            if (userCharaData.Param.ClassSkillLearnDatas[i].SkillID != -1)
                            {
                                data.m_BeforeMaxClassSkillLv[i] = userCharaData.Param.ClassSkillLearnDatas[i].SkillMaxLv;
                            }
                        }

                        //　受け取ったデータを保存
                        APIUtility.wwwToUserData(response.itemSummary, userDataMng.UserItemDatas);

                        // This merge overwrites userCharaData in place, and the After fields read
                        // that same object, so the merge must come between the Before and After
                        // reads.
                        APIUtility.wwwToUserData(response.managedCharacter, userCharaData);
                        // Gold is replaced with the total sent by the server, not adjusted
                        // locally.
                        userDataMng.UserData.Gold = response.gold;

                        //　リミットブレイク演出用の情報を保存
                        data.m_AfterMaxLv = userCharaData.Param.MaxLv;
                        data.m_AfterMaxUniqueSkillLv = userCharaData.Param.UniqueSkillLearnData.SkillMaxLv;
                        data.m_AfterMaxClassSkillLv = new int[userCharaData.Param.ClassSkillLearnDatas.Count];
                        for (int i = 0; i < userCharaData.Param.ClassSkillLearnDatas.Count; ++i)
                        {
                            if (userCharaData.Param.ClassSkillLearnDatas[i].SkillID != -1)
                            {
                                data.m_AfterMaxClassSkillLv[i] = userCharaData.Param.ClassSkillLearnDatas[i].SkillMaxLv;
                            }
                        }
                        // EditState_LimitBreakResult reads this object to pick the character for
                        // the effect and to set up its UI.
                        m_Owner.LimitBreakResult = data;

                        // ミッションポップアップ閉じる
                        MissionManager.SetPopUpActive(eXlsPopupTiming.PopEdit, false);
                        // ミッションをアンロック.
                        MissionManager.UnlockAction(eXlsMissionSeg.Edit, eXlsMissionEditFuncType.CharaLimitBreak);
                        // m_BackButton is still false here, so after the play-out the Main step
                        // reads SelectButton and moves to LimitBreakResult.
                        GoToMenuEnd();
                        // The global UI closed here is reopened by EditState_LimitBreakResult when
                        // it unloads its child scene.
                        SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Close();
                    }
                    break;

                // 限界値に達している.
                //ゴールドたりない.
                case WWWTypes.ResultCode.LIMIT_BREAK_LIMIT:
                // Both of these codes, and every other failure, show the same OK error window with
                // the code's message. GoToMenuEnd is not called, so the menu stays open.
                case WWWTypes.ResultCode.GOLD_IS_SHORT:
                    {
                        APIUtility.ShowErrorWindowOk(resultCode.ToMessageString());
                    }
                    break;

                default:
                    {
                        APIUtility.ShowErrorWindowOk(resultCode.ToMessageString());
                    }
                    break;
            }
        }
    }
}
