/*
 * Drives an edit screen step by step: it loads the child scene additively, activates it, waits
 * until the subclass's SetupUI returns a screen, wires the shared back button and plays the screen
 * in. When the screen reports its menu end, it picks the next state, unloads the child scene and
 * returns that state only once the unload has finished; every other update returns -1. Subclasses
 * supply the scene, the state ids and the screen, and pass their request's response to
 * CheckResult.
 */
using Star.UI;

namespace Star
{
	/// <summary>
	/// 強化・進化画面のステートの基底. 限界突破(EditState_LimitBreak)と同じ流れ: 画面の子シーンを読んで出し、
	/// 決定のリクエストが成功したら画面を閉じて結果のステートへ. 戻るボタンはキャラリストへ.
	/// </summary>
	public abstract class EditState_CharacterEditSceneBase : EditState
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			LoadWait,
			PlayIn,
			Main,
			UnloadChildSceneWait,
		}

		private MenuUIBase m_BaseUI;

		//メニュー終了時の遷移先
		private bool m_BackButton = false;

		private eStep m_Step = eStep.None;

		public EditState_CharacterEditSceneBase(EditMain owner) : base(owner) { }

		protected abstract SceneDefine.eChildSceneID ChildSceneID { get; }
		protected abstract eSceneInfo SceneInfo { get; }
		protected abstract int ListStateID { get; }
		protected abstract int ResultStateID { get; }

		// 画面を Setup して返す (まだ無ければ null).
		protected abstract MenuUIBase SetupUI();

		public override void OnStateEnter()
		{
			m_Step = eStep.First;
			// Cleared on each entry so that a back press from an earlier visit can't send this
			// visit to the list.
			m_BackButton = false;
		}

		public override void OnDispose()
		{
			m_BaseUI = null;
		}

		public override int OnStateUpdate()
		{
			switch (m_Step)
			{
				case eStep.First:
					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(ChildSceneID, true);
					m_Step = eStep.LoadWait;
					break;

				case eStep.LoadWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(ChildSceneID))
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(ChildSceneID);
						m_Step = eStep.PlayIn;
					}
					break;

				case eStep.PlayIn:
					m_BaseUI = SetupUI();
					// Stays in this step and retries on each update until SetupUI finds the
					// screen.
					if (m_BaseUI == null)
					{
						break;
					}
					// 共通UI
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(Star.UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Back, SceneInfo);
					m_BaseUI.PlayIn();
					m_Step = eStep.Main;
					break;

				case eStep.Main:
					if (m_BaseUI.IsMenuEnd())
					{
						// A shortcut choice takes priority over both the back button and the
						// result.
						if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
						{
							m_NextState = GameStateMain.STATEID_FINAL;
						}
						else
						{
							m_NextState = m_BackButton ? ListStateID : ResultStateID;
						}
						SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(ChildSceneID);
						m_Step = eStep.UnloadChildSceneWait;
					}
					break;

				case eStep.UnloadChildSceneWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(ChildSceneID))
					{
						m_Step = eStep.None;
						return m_NextState;
					}
					break;
			}
			return -1;
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);
			// Set before PlayOut so that the Main step, on seeing the menu end, chooses
			// ListStateID.
			m_BackButton = true;
			GoToMenuEnd();
		}

		private void GoToMenuEnd()
		{
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.CloseSceneInfo();
			m_BaseUI.PlayOut();
		}

		// リクエストの応答. 成功なら画面を閉じて結果へ、失敗はそのメッセージを出す.
		protected bool CheckResult(CommonResponse response)
		{
			// A null response counts as a failure and shows nothing.
			if (response == null)
			{
				return false;
			}
			WWWTypes.ResultCode resultCode = response.GetResult();
			if (resultCode != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(resultCode.ToMessageString());
				return false;
			}
			// ミッションポップアップ閉じる
			MissionManager.SetPopUpActive(eXlsPopupTiming.PopEdit, false);
			// On success the screen closes, and since m_BackButton is still false, the Main step
			// then goes to ResultStateID.
			GoToMenuEnd();
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Close();
			return true;
		}
	}
}
