/*
 * Drives the town screen as a small step machine under the town owner. First starts town mode and
 * registers the back and transit callbacks. Main then waits for the town UI menu to end and
 * returns the next state. A selected shortcut ends the town flow, a Home transit moves to the home
 * state, and other listed transits end the flow with a target scene set on the owner. Back presses
 * set Transit to Home before closing the menu.
 */
using UnityEngine.SceneManagement;

using Galvitia;
using Star.UI.Global;

// タウンゲームの遷移処理
// メインはメインでしかなく、本体はTownMainクラス
// TownMainが上位ステートマシン。TownState_Mainが下位ステート。TownStateでステート切り分け
// TownMainはタウン関連シーンの上位にあたるので、そのタウン内だけで完結するのは、下位ステートなので注意すること
namespace Star
{
    public class TownState_Main : TownState
    {
        private enum eStep
        {
            None = -1,

            First = 0,

            Main,
            End,
        };

        /// <summary>
        /// Stays None until OnStateEnter; updates handle only the First and Main steps.
        /// </summary>
        private eStep m_Step = eStep.None;

        public TownState_Main(TownMain owner) : base(owner)
        {
        }

        public override int GetStateID()
        {
            return (int)TownMain.eStateStep.Main;
        }

        public override void OnStateEnter() 
        {
            m_Step = eStep.First;
        }

        public override void OnStateExit()
        {
            // Exit asks the owner to tear down, the same as the home state does.
            m_Owner.DestroyReq();
        }

        public override void OnDispose()
        {
        }

        public override int OnStateUpdate()
        {
            switch(m_Step)
            {
                case eStep.First:
                    {
                        // 次に遷移するための入力ブロック
                        m_Owner.StartMode(TownMain.eMode.Town);
                        
                        // Both callbacks lead to GoToMenuEnd, which ends town mode so that Main
                        // sees the menu end.
                        GameSystem.Inst.GlobalUI.SetBackButtonCallBack( OnClickBackButton );
                  
                        m_Owner.SetTransitCallBack( OnTransitCallBack );
                    }

                    m_Step = eStep.Main;
                    break;

                case eStep.Main:
                    {
                        // Until the town UI menu ends, editing is updated and -1 is returned each
                        // frame.
                        if(!m_Owner.TownUI.IsMenuEnd()) {
                            // 編成更新処理
                            m_Owner.UpdateEditing();
                            break;
                        }

                        // Unlike the home state, this checks only that some shortcut is selected,
                        // not which one.
                        if(GameSystem.Inst.GlobalUI.IsSelectedShortCut) {
                            m_NextState = (int)TownMain.eStateStep.End;
                        } else {
                            // Home switches to the home state without ending the flow. Other
                            // listed transits end it with a target scene. Any other value leaves
                            // m_NextState as it was.
                            switch (m_Owner.Transit)
                            {
                                case TownMain.eTransit.Home:
                                    m_NextState = (int)TownMain.eStateStep.Home;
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

                                    // その場（ローカル）復帰は無し
                                default:
                                    break;
                            }
                        }

                        return m_NextState;
                    }
            }

            return -1;
        }

        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            // A Home shortcut clears the selection, sets Transit to Home and closes the menu at
            // once, without running the base back handling.
            if(isCallFromShortCut && GameSystem.Inst.GlobalUI.SelectedShortCutButton == GlobalUI.eShortCutButton.Home) {
                GameSystem.Inst.GlobalUI.ResetSelectedShortCut();
                // ここで入っている時点ではその場（ローカル）に戻すは無し
                m_Owner.Transit = TownMain.eTransit.Home;

                // 遷移開始
                this.GoToMenuEnd();
            } else {
                
                // タウン画面最終確認
                base.OnClickBackButton(isCallFromShortCut);

                // A plain back press also returns to the home state; shortcut presses keep their
                // current Transit.
                if(isCallFromShortCut == false)
                {
                    m_Owner.Transit = TownMain.eTransit.Home;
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
            // 戻る時にHomeを表示するのでそれを見過ごすためにnextStateをおやすみ状態も加味して具体化する
            bool isJustBackMode = (m_Owner.Transit == TownMain.eTransit.Home);
            m_Owner.EndMode(isJustBackMode);
        }
    }
}
