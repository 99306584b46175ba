/*
 * Plays the limit break result presentation as a step machine. It fades out, loads and activates
 * the LimitBreakResultUI child scene, prepares the limit break mix effect for the character in
 * EditMain.LimitBreakResult, then fades in and plays the effect. A tap or the end of the effect
 * leads to the loop animation and the result UI. When that menu ends, the state fades out, unloads
 * the child scene, suspends the effect, restores the global UI and low background, and returns the
 * character list state. If the effect fails to prepare, an error window is shown and the machine
 * stays in PrepareErrorWait.
 */
using UnityEngine;

namespace Star
{
    public class EditState_LimitBreakResult : EditState
    {
        /// <summary>
        /// Steps follow their declared order, except PrepareError and PrepareErrorWait, which are
        /// entered only from EffectLoadWait.
        /// </summary>
        private enum eStep
        {
            None = -1,

            StartFadeOut,
            StartFadeWait,
            First,
            ChildSceneLoadWait,
            EffectLoadWait,
            Setup,
            Main_0,
            Main_1,
            Main_2,
            EndFadeOut,
            EndFadeWait,
            UnloadChildSceneWait,

            PrepareError,
            PrepareErrorWait,
        }

        public Star.UI.Edit.LimitBreakResultUI m_UI;
        /// <summary>
        /// Taken from the owner on each entry. It is prepared, played, skipped and suspended by the
        /// steps below.
        /// </summary>
        public MixEffectScene m_MixEffectScene;

        /// <summary>
        /// Length in seconds of each fade here that is given an explicit time. The FadeIn in Setup
        /// passes no time, so it uses the manager's own default.
        /// </summary>
        private const float FADE_SEC = 0.2f;

        private eStep m_Step = eStep.None;
        private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.LimitBreakResultUI;

        public EditState_LimitBreakResult(EditMain owner) : base(owner)
        {
        }

        public override int GetStateID()
        {
            return (int)EditMain.eState.LimitBreakResult;
        }

        public override void OnStateEnter()
        {
            // The owner's effect scenes are indexed by mix type, so the LimitBreak slot is picked
            // here.
            m_MixEffectScene = m_Owner.MixEffectScenes[(int)MixEffectScene.eMixType.LimitBreak];

            m_Step = eStep.StartFadeOut;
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
                case eStep.StartFadeOut:
                    {
                        // The child scene load starts only after this fade-out completes.
                        SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.FadeOut(FADE_SEC);

                        m_Step = eStep.StartFadeWait;
                    }
                    break;

                case eStep.StartFadeWait:
                    {
                        if (SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.IsComplete())
                        {
                            m_Step = eStep.First;
                        }
                    }
                    break;

                case eStep.First:
                    {
                        SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(m_ChildSceneID, true);
                        m_Step = eStep.ChildSceneLoadWait;
                    }
                    break;

                case eStep.ChildSceneLoadWait:
                    {
                        if (!SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(m_ChildSceneID))
                        {
                            break;
                        }
                        SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(m_ChildSceneID);

                        // The character is the one EditState_LimitBreak stored on a successful
                        // response. Its chara list record supplies the ID that the effect prepares
                        // for.
                        UserCharacterData userChara = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserCharaData(m_Owner.LimitBreakResult.m_CharaMngID);
                        CharacterListDB_Param charaParam = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaListDB.GetParam(userChara.Param.CharaID);
                        m_MixEffectScene.Prepare(charaParam.m_CharaID);

                        m_Step = eStep.EffectLoadWait;
                    }
                    break;

                case eStep.EffectLoadWait:
                    {
                        // Error is checked before completion, so an error wins if both report
                        // true.
                        if (m_MixEffectScene.IsPrepareError())
                        {
                            m_Step = eStep.PrepareError;
                        }
                        else if (m_MixEffectScene.IsCompletePrepare())
                        {
                            m_Step = eStep.Setup;
                        }
                    }
                    break;

                case eStep.Setup:
                    {
                        // Retries on each update while the UI is missing. The background hide,
                        // fade-in and effect playback happen only once setup succeeds.
                        if (SetupUI() == false)
                        {
                            break;
                        }

                        SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Hide(Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.Low);
                        SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.FadeIn();
                        m_MixEffectScene.Play(MixEffectScene.eAnimType.Effect);

                        m_Step = eStep.Main_0;
                    }
                    break;

                case eStep.Main_0:
                    {
                        Vector2 pos;
                        bool bTap = InputTouch.Inst.DetectTriggerOfSingleTouch(out pos);

                        // Either a single tap or the end of the effect moves on, but only a tap
                        // calls OnSkip.
                        if (bTap || m_MixEffectScene.IsCompletePlay())
                        {
                            m_Step = eStep.Main_1;

                            if (bTap)
                            {
                                m_MixEffectScene.OnSkip();
                            }
                        }
                    }
                    break;

                case eStep.Main_1:
                    {
                        // The result UI and loop animation start only after FadeMng reports that
                        // the current fade is complete.
                        if (!SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.IsComplete())
                        {
                            break;
                        }

                        m_UI.PlayIn();

                        m_MixEffectScene.Play(MixEffectScene.eAnimType.Loop);

                        // A white fade-in lasting FADE_SEC, that is 0.2 seconds.
                        SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.FadeIn(Color.white, FADE_SEC);

                        m_Step = eStep.Main_2;
                    }
                    break;

                case eStep.Main_2:
                    {
                        if (m_UI.IsMenuEnd())
                        {
                            // The result screen always returns to the limit break character list;
                            // no shortcut check is made in this state.
                            m_NextState = EditMain.STATE_CHARALIST_LIMITBREAK;
                            m_Step = eStep.EndFadeOut;
                        }
                    }
                    break;

                case eStep.EndFadeOut:
                    {
                        SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.FadeOut(FADE_SEC);

                        m_Step = eStep.EndFadeWait;
                    }
                    break;

                case eStep.EndFadeWait:
                    {
                        if (SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.IsComplete())
                        {
                            // Unloading starts only after the end fade-out completes, so the
                            // unload happens while the screen is faded.
                            SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(m_ChildSceneID);
                            m_Step = eStep.UnloadChildSceneWait;
                        }
                    }
                    break;

                case eStep.UnloadChildSceneWait:
                    {
                        if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(m_ChildSceneID))
                        {
                            // Undoes what this state and the previous one changed. The effect is
                            // suspended, the global UI closed by EditState_LimitBreak is reopened,
                            // and the low background hidden in Setup is shown again before fading
                            // in.
                            m_MixEffectScene.Suspend();

                            SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Open();
                            SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Show(Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.Low);
                            SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.FadeIn(FADE_SEC);

                            m_Step = eStep.None;

                            return m_NextState;
                        }
                    }
                    break;

                case eStep.PrepareError:
                    {
                        // Shows the error window with a null title. PrepareErrorWait does nothing,
                        // so from this path OnStateUpdate keeps returning -1.
                        APIUtility.ShowErrorWindowTitle(null, "通信エラーが発生しました。");
                        m_Step = eStep.PrepareErrorWait;
                    }
                    break;
                case eStep.PrepareErrorWait:
                    {
                    }
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Returns false while LimitBreakResultUI is missing. Otherwise it hands the UI the before
        /// and after levels recorded by EditState_LimitBreak.
        /// </summary>
        public bool SetupUI()
        {
            m_UI = UIUtility.GetMenuComponent<Star.UI.Edit.LimitBreakResultUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);

            if (m_UI == null)
            {
                return false;
            }

            m_UI.Setup(m_Owner.LimitBreakResult);

            return true;
        }

        /// <summary>
        /// Only the base handling runs. This state registers no back button callback of its own,
        /// and its exit is driven by the result UI's menu end.
        /// </summary>
        protected override void OnClickBackButton(bool isCallFromShortCut)
        {
            base.OnClickBackButton(isCallFromShortCut);
        }
    }
}
