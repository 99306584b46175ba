/*
 * Runs the login bonus screen as a per-frame step machine. Once the game system is available, it
 * forces the fade to full, loads the login bonus child scene additively, activates it, finds its
 * UI and plays it in. It then polls the UI until its menu ends and opens the loading screen. When
 * that reports complete, it transits to the Town scene.
 */
using Star.UI;
using Star.UI.LoginBonus;

namespace Star
{
	// ログインボーナス画面.
	public class LoginBonusState_Main : LoginBonusState
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			LoadWait,
			PlayIn,
			Main,
			UnloadChildScene,
			UnloadChildSceneWait,
		}

		private LoginBonusUI m_UI;

		/// <summary>
		/// Starts at None, so updates do nothing until OnStateEnter sets First. It is set back to
		/// None before the Town transit, so the transit is requested only once.
		/// </summary>
		private eStep m_Step = eStep.None;
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.LoginBonusUI;

		public LoginBonusState_Main(LoginBonusMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return LoginBonusMain.STATE_MAIN;
		}

		public override void OnStateEnter()
		{
			this.m_Step = eStep.First;
		}

		public override void OnStateExit()
		{
		}

		public override void OnDispose()
		{
			this.m_UI = null;
		}

		public override int OnStateUpdate()
		{
			switch (this.m_Step)
			{
				case eStep.First:
					{
						if (SingletonMonoBehaviour<GameSystem>.Inst.IsAvailable())
						{
							SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.SetFadeRatio(1f);
							SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(this.m_ChildSceneID, true);

							this.m_Step = eStep.LoadWait;
						}
					}
					break;

				case eStep.LoadWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(this.m_ChildSceneID) == true)
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(this.m_ChildSceneID);

						this.m_Step = eStep.PlayIn;
					}
					break;

				case eStep.PlayIn:
					{
						// Retried on every frame while the UI component cannot yet be found in the
						// child scene.
						bool isSetupSucceed = this.SetupAndPlayUI();

						if (isSetupSucceed == false)
						{
							break;
						}

						this.m_Step = eStep.Main;
					}
					break;

				case eStep.Main:
					{
						if (this.m_UI.IsMenuEnd() == true)
						{
							this.m_Step = eStep.UnloadChildScene;
						}
					}
					break;

				case eStep.UnloadChildScene:
					{
						SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.Open(LoadingUI.eDisplayMode.Default, eTipsCategory.None);
						this.m_Step = eStep.UnloadChildSceneWait;
					}
					break;

				case eStep.UnloadChildSceneWait:
					if (SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.IsComplete() == false)
					{
						break;
					}
					this.m_Step = eStep.None;
					SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.Town);
					break;
			}

			// Always -1: this state never hands over to another state ID and leaves only through
			// the Town scene transit.
			return -1;
		}

		private bool SetupAndPlayUI()
		{
			this.m_UI = UIUtility.GetMenuComponent<LoginBonusUI>(SceneDefine.CHILD_SCENE_INFOS[this.m_ChildSceneID].m_SceneName);

			if (this.m_UI == null)
			{
				return false;
			}

			this.m_UI.PlayIn();
			
			return true;
		}
	}
}
