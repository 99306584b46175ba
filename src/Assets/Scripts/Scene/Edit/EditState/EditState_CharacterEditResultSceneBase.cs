/*
 * Runs the shared result sequence as a step machine polled by OnStateUpdate, which returns -1
 * while running and the subclass's ListStateID once done. Subclasses supply the effect type, the
 * child scene and SetupUI. Each step waits on the fade, scene loader, effect or UI before moving
 * on, so one update advances at most one step.
 */
using Star.UI;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 強化・進化結果のステートの基底. 限界突破結果(EditState_LimitBreakResult)と同じ流れ: フェードアウトして結果画面と
	/// 演出(EditMain.MixEffectScenes[MixType])を用意し、演出(タップで飛ばす)のあと結果画面を出す. 閉じたらキャラリストへ.
	/// </summary>
	public abstract class EditState_CharacterEditResultSceneBase : EditState
	{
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
		}

		private const float FADE_SEC = 0.2f;

		private MenuUIBase m_BaseUI;
		private MixEffectScene m_MixEffectScene;

		private eStep m_Step = eStep.None;

		public EditState_CharacterEditResultSceneBase(EditMain owner) : base(owner) { }

		protected abstract MixEffectScene.eMixType MixType { get; }
		protected abstract SceneDefine.eChildSceneID ChildSceneID { get; }
		protected abstract int ListStateID { get; }

		// 結果画面を Setup して返す (まだ無ければ null).
		protected abstract MenuUIBase SetupUI();

		public override void OnStateEnter()
		{
			// The effect scene for this result is picked from EditMain by MixType's integer value.
			m_MixEffectScene = m_Owner.MixEffectScenes[(int)MixType];
			m_Step = eStep.StartFadeOut;
		}

		public override void OnDispose()
		{
			m_BaseUI = null;
		}

		public override int OnStateUpdate()
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			switch (m_Step)
			{
				case eStep.StartFadeOut:
					// Fading out first hides the child scene load and the effect preparation.
					gameSystem.FadeMng.FadeOut(FADE_SEC);
					m_Step = eStep.StartFadeWait;
					break;

				case eStep.StartFadeWait:
					if (gameSystem.FadeMng.IsComplete())
					{
						m_Step = eStep.First;
					}
					break;

				case eStep.First:
					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(ChildSceneID, true);
					m_Step = eStep.ChildSceneLoadWait;
					break;

				case eStep.ChildSceneLoadWait:
					if (!SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(ChildSceneID))
					{
						break;
					}
					SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(ChildSceneID);
					// The effect is prepared for the CharaID that the selected managed character
					// holds at this point.
					m_MixEffectScene.Prepare(gameSystem.UserDataMng.GetUserCharaData(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID).Param.CharaID);
					m_Step = eStep.EffectLoadWait;
					break;

				case eStep.EffectLoadWait:
					if (m_MixEffectScene.IsPrepareError())
					{
						m_Step = eStep.PrepareError;
					}
					else if (m_MixEffectScene.IsCompletePrepare())
					{
						m_Step = eStep.Setup;
					}
					break;

				case eStep.Setup:
					m_BaseUI = SetupUI();
					// SetupUI returns null until the child scene's UI can be found, so Setup is
					// retried on later updates.
					if (m_BaseUI == null)
					{
						break;
					}
					// The low background stays hidden while the result shows and is shown again at
					// the end.
					gameSystem.BackGroundManager.Hide(Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.Low);
					gameSystem.FadeMng.FadeIn();
					m_MixEffectScene.Play(MixEffectScene.eAnimType.Effect);
					m_Step = eStep.Main_0;
					break;

				case eStep.Main_0:
					{
						Vector2 pos;
						bool bTap = InputTouch.Inst.DetectTriggerOfSingleTouch(out pos);
						// A tap ends the effect early through OnSkip; otherwise the step waits for
						// the effect to finish playing.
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
					// Waits for the fade-in started in Setup before showing the UI, a white
					// fade-in and the looping effect.
					if (!gameSystem.FadeMng.IsComplete())
					{
						break;
					}
					m_BaseUI.PlayIn();
					m_MixEffectScene.Play(MixEffectScene.eAnimType.Loop);
					gameSystem.FadeMng.FadeIn(Color.white, FADE_SEC);
					m_Step = eStep.Main_2;
					break;

				case eStep.Main_2:
					if (m_BaseUI.IsMenuEnd())
					{
						m_Step = eStep.EndFadeOut;
					}
					break;

				case eStep.EndFadeOut:
					gameSystem.FadeMng.FadeOut(FADE_SEC);
					m_Step = eStep.EndFadeWait;
					break;

				case eStep.EndFadeWait:
					if (gameSystem.FadeMng.IsComplete())
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(ChildSceneID);
						m_Step = eStep.UnloadChildSceneWait;
					}
					break;

				case eStep.UnloadChildSceneWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(ChildSceneID))
					{
						// Once the child scene is gone, the effect is suspended and the global UI
						// and background return under a fade-in.
						m_MixEffectScene.Suspend();
						gameSystem.GlobalUI.Open();
						gameSystem.BackGroundManager.Show(Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.Low);
						gameSystem.FadeMng.FadeIn(FADE_SEC);
						m_Step = eStep.None;
						return ListStateID;
					}
					break;

				case eStep.PrepareError:
					// None matches no case, so after the error window opens every later update
					// returns -1 and this state does not leave by itself.
					APIUtility.ShowErrorWindowTitle(null, "通信エラーが発生しました。");
					m_Step = eStep.None;
					break;
			}
			return -1;
		}
	}
}
