/*
 * Runs the home screen of the town as a step machine that moves forward once per OnStateUpdate
 * call. On entry it may request the login bonus, load a child scene to play it, and then unload
 * that scene behind the loading screen. Next it requests the info banner once per owner and opens
 * the home UI. After the fade it handles, in this order, tutorial finish, the total login bonus, a
 * saved battle to resume, or the Info overlay. Server responses and message-window callbacks write
 * m_Step directly, so several steps only wait. When the home UI reports its menu has ended,
 * HomeMain picks the next town state or scene for the owner.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using Galvitia;
using GameDefine;
using Star.UI;
using Star.UI.BackGround;
using Star.UI.Global;

// ログインボーナスのDLやMVが必要な場合はここで行う
namespace Star
{
    public class TownState_Home : TownState
    {
        /// <summary>
        /// Steps usually run in the order declared, but callbacks jump ahead. HomeStartWait has no
        /// case in OnStateUpdate, so while the state sits there it returns -1 every frame until a
        /// callback assigns a new step.
        /// </summary>
        private enum eStep
        {
            None = -1,

            First = 0,

            LoginBonusCheck,
            LoginBonusCheckWait,

            LoginBonusLoadWait,
            LoginBonusPlayIn,
            LoginBonusWait,

            UnloadLoginBonusSceneWait_0,    // いったんメインゲームローディングに切り替え
            UnloadLoginBonusSceneWait_1,    // シーンアンロードしていったん終了

            InfoBannerRequest,
            InfoBannerRequestWait,  // ここでInfoが必要なときはRequestGetのみ(Info自体は開かない)

            HomePlayIn,
            WaitLoadOpen,

            HomeStart,
            HomeStartWait,

            InfoWait,   // InfoのWait

            HomeMain,
        };

        /// <summary>
        /// Stays None until OnStateEnter sets First. The response and window callbacks below also
        /// write this field, so the step can change between two updates.
        /// </summary>
        private eStep m_Step = eStep.None;


        // データ
        private Star.UI.LoginBonus.LoginBonusUI m_LoginBonusUI = null;

        // ログインボーナス用ChildScene
        private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.LoginBonusUI;

        // ハウスゲーム終了時に遷移先がチュートリアルになってるかどうか
        private bool m_IsTutorialFinish = false;

        /// <summary>
        /// Set only in OnConfirmQuestRestart when the saved quest is found. HomeMain then sends the
        /// owner to Battle, or to the quest's opening ADV, instead of reading Transit.
        /// </summary>
        private bool m_IsQuestRestart = false;

        // 画面が開いた時にログインボーナスのチェックを行うか。ボイスの再生に使います
        private bool m_IsLoginBonusCall = false;


        public TownState_Home(TownMain owner) : base(owner)
        {
        }

        public override int GetStateID()
        {
            return (int)TownMain.eStateStep.Home;
        }

        public override void OnStateEnter()
        {
            // Every entry restarts from First, so re-entering Home repeats the login bonus check.
            // The info request is skipped once the owner's IsDoneInfoAPI is true.
            m_Step = eStep.First;
        }

        public override void OnStateExit()
        {
            // Leaving the state asks the owner to tear down, the same as the town main state does
            // on exit.
            m_Owner.DestroyReq();
        }

        public override void OnDispose()
        {
            // Drops the reference to the bonus component, which belongs to the child scene loaded
            // for the login bonus.
            m_LoginBonusUI = null;
        }

        public override int OnStateUpdate()
        {
            switch (m_Step)
            {
                case eStep.First:
                    // Kept for HomeStart, which shows the total login bonus only when this was
                    // true on this entry.
                    m_IsLoginBonusCall = GameSystem.Inst.LoginManager.IsLoginBonusCall();
                    if (m_IsLoginBonusCall)
                    {
                        m_Step = eStep.LoginBonusCheck;
                    }
                    else
                    {
                        // ログインボーナスの演出がなければ、普通にInfoのDL判定に移る
                        m_Step = eStep.InfoBannerRequest;
                    }
                    break;

                case eStep.LoginBonusCheck:
                    // The second argument is passed as false. OnResponseLoginBonus then decides
                    // whether to load the bonus scene or go straight to the info request.
                    GameSystem.Inst.LoginManager.Request_LoginBonus(OnResponseLoginBonus, false);
                    m_Step = eStep.LoginBonusCheckWait;
                    break;

                // Nothing happens here; OnResponseLoginBonus moves the step once the response
                // arrives.
                case eStep.LoginBonusCheckWait:
                    // API待ち
                    break;

                case eStep.LoginBonusLoadWait:
                    // Polled every frame until the additive load started in OnResponseLoginBonus
                    // finishes. The scene is then activated and the loading UI closed so the bonus
                    // screen shows.
                    if (SceneLoader.Inst.IsCompleteAdditiveChildScene(m_ChildSceneID) == true)
                    {
                        SceneLoader.Inst.ActivationChildScene(m_ChildSceneID);
                        GameSystem.Inst.LoadingUI.Close();
                        m_Step = eStep.LoginBonusPlayIn;
                    }
                    break;

                case eStep.LoginBonusPlayIn:
                    {
                        // If the bonus component can't be found yet, the step stays at
                        // LoginBonusPlayIn and setup is tried again on the next frame.
                        bool ret = SetupAndPlayLoginBonus();

                        if (ret == false)
                            break;
                    }

                    m_Step = eStep.LoginBonusWait;
                    break;

                case eStep.LoginBonusWait:
                    // 終了演出待ち
                    if (this.m_LoginBonusUI.IsMenuEnd())
                    {
                        // ログインボーナス用のシーンに入ったので、解放のために、メインゲームのローディングシーンに移行
                        GameSystem.Inst.LoadingUI.Open(LoadingUI.eDisplayMode.Default, eTipsCategory.None);
                        // The loading UI opens first so that the next two steps can unload the
                        // child scene behind it.
                        m_Step = eStep.UnloadLoginBonusSceneWait_0;
                    }
                    break;

                case eStep.UnloadLoginBonusSceneWait_0:
                    // Unloading starts only after the loading UI reports complete; until then this
                    // step repeats each frame.
                    if (GameSystem.Inst.LoadingUI.IsComplete() == false)
                        break;

                    SceneLoader.Inst.UnloadChildSceneAsync(m_ChildSceneID);
                    m_Step = eStep.UnloadLoginBonusSceneWait_1;
                    break;

                case eStep.UnloadLoginBonusSceneWait_1:
                    // ロード待ち
                    if (SceneLoader.Inst.IsCompleteUnloadChildScene(m_ChildSceneID) == true)
                    {
                        // Once the bonus scene is gone, flow rejoins the path used when no login
                        // bonus was shown.
                        m_Step = eStep.InfoBannerRequest;
                    }
                    break;

                case eStep.InfoBannerRequest:
                    // IsDoneInfoAPI lives on the owner, so after OnResponseInfo has set it, later
                    // entries to Home skip the request.
                    if (m_Owner.IsDoneInfoAPI == false)
                    {
                        // ここでInfoの情報を取得
                        // Infoは演出がないので、リクエストのみを行い、開くのは待ってもらう
                        m_Owner.HomeUI.GetInfoBanner().RequestGetAndPrepare(OnResponseInfo);
                        // OnResponseInfo moves the step on to HomePlayIn. The request only fetches
                        // and prepares the banner; it doesn't open Info.
                        m_Step = eStep.InfoBannerRequestWait;
                    }
                    else
                    {
                        // Infoのダウンロードは済んでいるので、
                        // ハウスゲームとInfoの準備を行う
                        m_Step = eStep.HomePlayIn;
                    }
                    break;

                case eStep.InfoBannerRequestWait:
                    // リクエスト成功待ち。
                    // Infoは自動再生かつ、Newがなければ開く必要はない
                    break;

                case eStep.HomePlayIn:
                    // A loading overlay can still be up here, for example the one opened before
                    // the bonus scene unload, so it is closed before the home screen opens.
                    if (GameSystem.Inst.LoadingUI.IsOverlay() == true)
                    {
                        GameSystem.Inst.LoadingUI.Close();
                    }

                    MissionManager.SetPopUpActive(eXlsPopupTiming.PopSystem, true);

                    // 次に遷移するための入力ブロック
                    m_Owner.StartMode(TownMain.eMode.Home);
                    
                    GameSystem.Inst.GlobalUI.Open();
                    GameSystem.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);

                    // The owner's transit callback and the global back button both lead to
                    // GoToMenuEnd. That ends the home mode, and HomeMain then sees the menu end.
                    m_Owner.SetTransitCallBack(OnTransitCallBack);

                    // Input on the owner stays blocked while the loading UI finishes; HomeStart
                    // lifts the block.
                    GameSystem.Inst.InputBlock.SetBlockObj(m_Owner.gameObject, true);

                    m_Step = eStep.WaitLoadOpen;
                    break;

                case eStep.WaitLoadOpen:
                    if(GameSystem.Inst.LoadingUI.IsComplete())
                    {
                        m_Step = eStep.HomeStart;
                    }
                    break;

                case eStep.HomeStart:
                    // 次に遷移するための入力ブロック解除
                    GameSystem.Inst.InputBlock.SetBlockObj(m_Owner.gameObject, false);

                    // Assigned before the branches below because a synchronous OpenInfo call in
                    // them replaces it with InfoWait or HomeMain. Assigning it afterwards would
                    // overwrite that value and leave the state waiting in HomeStartWait.
                    m_Step = eStep.HomeStartWait;

                    // チュートリアル終了時にチュートリアル終了した時の挙動に戻すためチュートリアル情報を見てここを通過するかどうかを判定
                    {
                        // When the sequence is ADVPrologueEndPlayed, only the finish tips window
                        // opens here. The tutorial finish request, push registration and Info then
                        // follow from OnCompleteTutorialTipsWindow.
                        eTutorialSeq tutoSeq = GameSystem.Inst.TutorialMng.GetTutorialSeq();
                        if (tutoSeq == eTutorialSeq.ADVPrologueEndPlayed)
                        {
                            // チュートリアル終了ウィンドウを開く
                            GameSystem.Inst.TutorialMng.OpenTipsWindow(GameDefine.eTutorialTipsListDB.TUTORIAL_FINISH, OnCompleteTutorialTipsWindow);
                        }
                        else
                        {
                            // On this path push registration happens right away; on the tutorial
                            // path it happens in OnResponseTutorialFinish instead.
                            GameSystem.Inst.RegisterPushNotificationService();

                            // 保存されていたバトルデータがあるか確認
                            bool restart = GameSystem.Inst.QuestMng.IsExistSaveResponse();

                            // 保存されていたバトルデータがないなら
                            if (!restart)
                            {
                                // Without saved battle data the quest log is reset; with saved
                                // data it is left untouched for the restart prompt.
                                GameSystem.Inst.QuestMng.ResetOnQuestLogSet();
                            }

                            // Priority is total login bonus, then a saved battle to resume, then
                            // Info. The total bonus shows only if a login bonus check ran on this
                            // entry and total data exists. Its end callback then runs the
                            // restart-or-Info choice.
                            if (m_IsLoginBonusCall && GameSystem.Inst.LoginManager.GetLoginBonusTotal() != null)
                            {
                                LoginBonusTotal data = GameSystem.Inst.LoginManager.GetLoginBonusTotal();
                                // The presents are split into three parallel arrays of the same
                                // length. With three presents, index 0 to 2 of each array holds
                                // the type, ID and amount of the same present.
                                GameDefine.ePresentType[] presentTypes = new ePresentType[data.m_Presents.Length];
                                int[] presentIDs = new int[data.m_Presents.Length];
                                int[] amounts = new int[data.m_Presents.Length];
                                for (int itr = 0; itr < data.m_Presents.Length; itr++)
                                {
                                    presentTypes[itr] = data.m_Presents[itr].m_PresentType;
                                    presentIDs[itr] = data.m_Presents[itr].m_PresentID;
                                    amounts[itr] = data.m_Presents[itr].m_Amount;
                                }
                                m_Owner.HomeUI.OpenTotalLogin(new Star.UI.LoginBonus.TotalLoginUIData(data.m_Day, presentTypes, presentIDs, amounts), OnEndTotalLoginBonusData);
                            }
                            else if (restart)
                            {
                                this.RestartQuestFlow();
                                
                                // Info表示は保留
                            }
                            else
                            {
                                this.OpenInfo();
                            }
                        }
                    }
                    break;

                // Polled until the Info overlay opened by OpenInfo closes; voice playback is
                // enabled only after that.
                case eStep.InfoWait:
                    // Info表示待ち
                    if (GameSystem.Inst.OverlayUIMng.IsOpen(OverlayUIPlayerManager.eOverlaySceneID.Info) == false)
                    {
                        this.HomeStartCommon();

                        m_Step = eStep.HomeMain;
                    }
                    break;

                case eStep.HomeMain:
                    // While the home UI menu is still open, editing is updated each frame and -1
                    // is returned. The branches below run only once the menu has ended.
                    if (m_Owner.HomeUI.IsMenuEnd() == false)
                    {
                        // 編成更新処理
                        m_Owner.UpdateEditing();
                        break;
                    }

                    // The checks run in this order: tutorial finish, quest restart, a shortcut
                    // other than Home, then the owner's Transit. Each chosen branch writes
                    // m_NextState. A Transit with no case leaves m_NextState as it was.
                    if (m_IsTutorialFinish)
                    {
                        m_NextState = (int)TownMain.eStateStep.End;
                        m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
                    }
                    else if (m_IsQuestRestart)
                    {
                        bool adv = false;
                        int advID = -1;

                        // Only saved data whose Phase equals -1 can route through the quest's
                        // AdvID_Prev. Missing data, any other phase, an unknown quest or an
                        // AdvID_Prev of -1 all go straight to Battle.
                        BattleSystemData bsd = BattleUtility.SaveResponseToBSD(GameSystem.Inst.QuestMng.SaveResponse);
                        if (bsd != null && bsd.Phase == -1)
                        {
                            QuestManager.QuestData questData = GameSystem.Inst.QuestMng.GetQuestData(bsd.QuestID);
                            if (questData != null)
                            {
                                advID = questData.m_Param.m_AdvID_Prev;
                                if (advID != -1)
                                {
                                    adv = true;

                                    // Example: AdvID_Prev is 12, the skip setting is on, the quest
                                    // is cleared and ADV 12 has already occurred, so adv becomes
                                    // false and Battle follows directly. If the quest isn't
                                    // cleared, ADV 12 plays first.
                                    if (LocalSaveData.Inst.ADVSkipOnBattle)
                                    {
                                        if (questData.IsCleared())
                                        {
                                            if (GameSystem.Inst.UserDataMng.UserAdvData.IsOccurredAdv(advID))
                                            {
                                                adv = false;
                                            }
                                        }
                                    }

                                }
                            }
                        }

                        if (adv)
                        {
                            // クエスト開始時のADVOPがある場合はまずはそっちを再生
                            m_Owner.NextTransitSceneID = SceneDefine.eSceneID.ADV;
                            // Battle is given as the scene to follow the ADV, so the resumed
                            // battle still runs after it.
                            GameSystem.Inst.GlobalParam.SetAdvParam(advID, SceneDefine.eSceneID.Battle, false);
                        }
                        else
                        {
                            m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Battle;
                        }

                        m_NextState = (int)TownMain.eStateStep.End;
                    }
                    else if (GameSystem.Inst.GlobalUI.IsSelectedShortCut && GameSystem.Inst.GlobalUI.SelectedShortCutButton != GlobalUI.eShortCutButton.Home)
                    {
                        m_NextState = (int)TownMain.eStateStep.End;
                    }
                    else
                    {
                        // Town moves to the town main state without ending the town flow. Every
                        // other listed transit ends the flow and records its target scene on the
                        // owner.
                        switch (m_Owner.Transit)
                        {
                            case TownMain.eTransit.Town:
                                m_NextState = (int)TownMain.eStateStep.Main;
                                break;
                            case TownMain.eTransit.Quest:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Quest;
                                break;
                            case TownMain.eTransit.Edit:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Edit;
                                break;
                            case TownMain.eTransit.Gacha:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Gacha;
                                break;
                            case TownMain.eTransit.Shop:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Shop;
                                break;
                            case TownMain.eTransit.Room:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Room;
                                break;
                            case TownMain.eTransit.Training:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Training;
                                break;
                            case TownMain.eTransit.ADV:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.ADV;
                                break;
                            case TownMain.eTransit.Present:
                                m_NextState = (int)TownMain.eStateStep.End;
                                m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Present;
                                break;
                            default:
                                break;
                        }
                    }
                    return m_NextState;
            }

            // Every step other than HomeMain returns -1.
            return -1;
        }

        /// <summary>
        /// ログインボーナス表示時の総ログイン演出終了時のコールバック
        /// </summary>
        private void OnEndTotalLoginBonusData()
        {
            // 保存されていたバトルデータがあるか確認
            bool restart = GameSystem.Inst.QuestMng.IsExistSaveResponse();
            // Runs after the total login bonus screen ends and repeats the saved-battle check from
            // HomeStart, so a restart still comes before Info.
            if (restart)
            {
                this.RestartQuestFlow();

                // Info表示は保留
                
            }
            else
            {
                this.OpenInfo();
            }
        }

        /// <summary>
        /// クエストの再開フローを開始する
        /// </summary>
        private void RestartQuestFlow()
        {
            // OnConfirmQuestRestart handles the answer. Declining the delete prompt comes back
            // here, so the prompt repeats until the player resumes or deletes.
            GameSystem.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.YES_NO,
                eText_MessageDB.QuestRestartConfirmTitle,
                eText_MessageDB.QuestRestartConfirmMessage,
                OnConfirmQuestRestart);
        }

        /// <summary>
        /// クエストの再開選択
        /// </summary>
        /// <param name="answer"></param>
        private void OnConfirmQuestRestart(int answer)
        {
            // Answer 0 is treated as yes. The quest ID is read from the saved response. If that
            // quest isn't known, a failure message is shown and Info opens once it is closed.
            if (answer == 0)
            {
                // クエスト再開
                
                int questId = BattleUtility.GetQuestIDFromSaveResponse(GameSystem.Inst.QuestMng.SaveResponse);

                QuestManager.QuestData questData = GameSystem.Inst.QuestMng.GetQuestData(questId);
                if (questData != null)
                {
                    // Setting HomeMain and playing the home UI out lets HomeMain see IsMenuEnd and
                    // then route to ADV or Battle through this flag.
                    m_IsQuestRestart = true;

                    m_Step = eStep.HomeMain;

                    m_Owner.HomeUI.PlayOut();
                }
                else
                {
                    GameSystem.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK,
                        eText_MessageDB.QuestRestartFailedTitle,
                        eText_MessageDB.QuestRestartFailedMessage,
                        (int result) => this.OpenInfo());
                }
            }
            else
            {
                // クエスト放棄
                GameSystem.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.YES_NO, 
                    eText_MessageDB.QuestRestartDeleteTitle, 
                    eText_MessageDB.QuestRestartDeleteMessage,
                    OnConfirmQuestDelete);
            }
        }

        /// <summary>
        /// クエストログ放棄選択
        /// </summary>
        /// <param name="answer"></param>
        private void OnConfirmQuestDelete(int answer)
        {
            // Yes sends the delete request, and Info opens when it succeeds; no goes back to the
            // restart prompt.
            if (answer == 0)
            {
                GameSystem.Inst.QuestMng.Request_DeleteBSD(OnResponseDeleteBSD);
            }
            else
            {
                this.RestartQuestFlow();
            }
        }

        /// <summary>
        /// クエストログ破棄成功時
        /// </summary>
        private void OnResponseDeleteBSD()
        {
            OpenInfo();
        }

        /// <summary>
        /// お知らせ表示
        /// フラグを立てるのとInfoを開くのが同じタイミングなのはひとつの命令に収めないとバグの源になるともうので
        /// </summary>
        private void OpenInfo()
        {
            // The flag lives in GlobalParam, so once it is set, later calls skip the overlay and
            // go straight to HomeMain with voice enabled.
            if(GameSystem.Inst.GlobalParam.IsOccurredOpenInfo == false)
            {
                GameSystem.Inst.GlobalParam.IsOccurredOpenInfo = true;
                GameSystem.Inst.OverlayUIMng.Open(OverlayUIPlayerManager.eOverlaySceneID.Info, new InfoUIArg());
                // InfoWait enables voice and moves to HomeMain once the overlay closes.
                m_Step = eStep.InfoWait;
            }
            else
            {
                this.HomeStartCommon();
                
                m_Step = eStep.HomeMain;
            }
        }

        /// <summary>
        /// ホームゲーム開始のフェードインを終えた直後の処理
        /// </summary>
        private void HomeStartCommon()
        {
            // ボイスがログインボーナスやストーリー再生などの簡易ADV系アクションと重複しないように、再生開始を指示する
            m_Owner.HomeUI.SetEnablePlayVoice(true);
        }

        /// <summary>
        /// チュートリアル用画面表示
        /// </summary>
        private void OnCompleteTutorialTipsWindow()
        {
            // Runs when the tutorial finish tips window completes. The finish request's response
            // then registers push notifications and opens Info.
            GameSystem.Inst.TutorialMng.Request_TutorialFinish(OnResponseTutorialFinish);
        }

        /// <summary>
        /// チュートリアル終了リクエスト成功
        /// </summary>
        private void OnResponseTutorialFinish()
        {
            GameSystem.Inst.RegisterPushNotificationService();

            this.OpenInfo();
        }

        /// <summary>
        /// ログインボーナスリクエスト成功
        /// </summary>
        private void OnResponseLoginBonus()
        {
            // The bonus scene loads only when a bonus is available and a normal or event bonus
            // exists. Otherwise flow goes straight to the info request.
            bool isAvailable = GameSystem.Inst.LoginManager.IsAvailableLoginBonus();
            if (isAvailable == true)
            {
                if (GameSystem.Inst.LoginManager.GetLoginBonusNormal() != null ||
                    GameSystem.Inst.LoginManager.GetLoginBonusEvents() != null)
                {
                    // The global UI is closed while the bonus scene plays; HomePlayIn opens it
                    // again.
                    GameSystem.Inst.GlobalUI.Close();

                    GameSystem.Inst.GlobalParam.RefreshBadgeTimeSec = 0;

                    // Loginboのいっぱんとイベントは両方とも存在しないとMVする意味がない。
                    SceneLoader.Inst.AdditiveChildSceneAsync(m_ChildSceneID, true);

                    // LoginBonusLoadWait polls the additive load started just above.
                    m_Step = eStep.LoginBonusLoadWait;
                }
                else
                {
                    //MVする必要なし
                    m_Step = eStep.InfoBannerRequest;
                }
            }
            else
            {
                //MVする必要なし
                m_Step = eStep.InfoBannerRequest;
            }
        }

        /// <summary>
        /// 戻るボタン押し
        /// </summary>
        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            // A Home shortcut pressed while already on Home only clears the selection; no
            // transition happens.
            if (isCallFromShortCut && GameSystem.Inst.GlobalUI.SelectedShortCutButton == GlobalUI.eShortCutButton.Home)
            {
                GameSystem.Inst.GlobalUI.ResetSelectedShortCut();
            }
            else
            {
                // タウン画面最終確認
                base.OnClickBackButton(isCallFromShortCut);

                // On Android, an Escape press opens a quit confirmation instead. Returning here
                // keeps the home UI open and leaves Transit unchanged.
                if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) == true)
                {
                    // アプリケーション終了確認
                    GameSystem.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.YES_NO,
                        eText_MessageDB.AppQuitConfirmTitle, eText_MessageDB.AppQuitConfirmMessage,
                        OnConfirmAppQuit);
                    return;
                }

                // A plain back press targets the town main state. For a shortcut, Transit keeps
                // its value and HomeMain reads the shortcut selection instead.
                if (isCallFromShortCut == false)
                {
                    m_Owner.Transit = TownMain.eTransit.Town;
                }

                GoToMenuEnd();
            }
        }

        /// <summary>
        /// 他シーンへの遷移時のコールバック
        /// </summary>
        public void OnTransitCallBack()
        {
            GoToMenuEnd();
        }

        /// <summary>
        /// UIを閉じる
        /// </summary>
        private void GoToMenuEnd()
        {
            // 戻るボタン押した時、もしくはフッタで戻るの時にHomeにいないといけないので
            // Homeを表示する時は見過ごすためにnextStateをおやすみ状態も加味して具体化する
            bool isJustBackMode = (m_Owner.Transit == TownMain.eTransit.Town );
            // EndMode receives true only when Transit is Town, that is, a plain return to the town
            // main state.
            m_Owner.EndMode(isJustBackMode);
        }

        /// <summary>
        /// ログインボーナスを設定し演出開始
        /// </summary>
        /// <returns>trueなら成功。falseなら失敗</returns>
        private bool SetupAndPlayLoginBonus()
        {
            // MBを引いてくる
            this.m_LoginBonusUI = UIUtility.GetMenuComponent<Star.UI.LoginBonus.LoginBonusUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);

            // The component is looked up by the child scene's name. Null means it isn't there yet,
            // and the caller retries on the next frame.
            if (this.m_LoginBonusUI == null)
                return false;

            // セットアップデータを作成
            List<Star.UI.LoginBonus.PageUIData> data = new List<Star.UI.LoginBonus.PageUIData>();

            LoginManager loginManager = GameSystem.Inst.LoginManager;

            LoginBonus normalBonus = loginManager.GetLoginBonusNormal();
            if (normalBonus != null)
            {
                // The normal page comes first, then one page per event bonus in array order. One
                // normal and two event bonuses give three pages.
                data.Add(CreateLoginBonusUIData(normalBonus, false));
            }

            if (loginManager.GetLoginBonusEvents() != null)
            {
                for (int i = 0; i < loginManager.GetLoginBonusEvents().Length; i++)
                {
                    data.Add(CreateLoginBonusUIData(loginManager.GetLoginBonusEvents()[i], true));
                }
            }

            this.m_LoginBonusUI.Setup(data);
            this.m_LoginBonusUI.PlayIn();

            // Input is released once the bonus pages are set up and playing in.
            m_Owner.ReleaseInputBlock();

            return true;
        }

        /// <summary>
        /// UI用のデータとLogin用のデータにして戻す
        /// </summary>
        /// <returns></returns>
        private Star.UI.LoginBonus.PageUIData CreateLoginBonusUIData(LoginBonus data, bool isEvent)
        {
            List<Star.UI.LoginBonus.RewardUIData> rewards = new List<Star.UI.LoginBonus.RewardUIData>();

            // One reward entry per day, with the day's position as its index; seven days give
            // entries 0 to 6.
            for (int i = 0; i < data.m_Days.Length; i++)
            {
                Star.UI.LoginBonus.RewardUIData reward = new Star.UI.LoginBonus.RewardUIData(isEvent, data.m_Days[i].m_IconID, i);

                rewards.Add(reward);
            }

            Star.UI.LoginBonus.PageUIData.eType type = Star.UI.LoginBonus.PageUIData.eType.Normal;

            if (isEvent)
            {
                type = Star.UI.LoginBonus.PageUIData.eType.Event;
            }

            // The page type follows isEvent, and m_DayIndex is passed through unchanged.
            return new Star.UI.LoginBonus.PageUIData(type, data.m_ID, rewards, data.m_DayIndex);
        }

        /// <summary>
        /// Info用のバナーリクエスト成功(これは演出がないため)
        /// </summary>
        public void OnResponseInfo()
        {
            // Stored on the owner, so it outlasts this state and later entries skip the banner
            // request.
            m_Owner.IsDoneInfoAPI = true;

            // 手前で1回1回チェックしているので
            // Infoが必要かどうかを見ないまま、HomeのMVをする
            m_Step = eStep.HomePlayIn;
        }

        /// <summary>
        /// アプリケーション終了の最終確認後の処理
        /// </summary>
        /// <param name="answer"></param>
        private void OnConfirmAppQuit(int answer)
        {
            // Answer 0 confirms and quits; any other answer just closes the window and leaves the
            // home screen as it is.
            if (answer == 0)
            {
                Application.Quit();
            }
        }
    }
}
