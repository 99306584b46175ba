/*
 * Shows the help screen. It loads and activates the help child scene and sets up and plays in its
 * UI, wiring the global back button to play it out. Once the menu ends, it unloads the scene and
 * returns the next state. A selected shortcut ends the whole menu; otherwise control goes back to
 * the menu top.
 */
using Star.UI.Menu;

namespace Star
{
	public class MenuState_Help : MenuState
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

		private MenuHelpUI m_UI;
		
		private eStep m_Step = eStep.None;
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.MenuHelpUI;

		public MenuState_Help(MenuMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return MenuMain.STATE_MENU_HELP;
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
			switch (this.m_Step )
			{
				case eStep.First:
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(this.m_ChildSceneID, true);

						this.m_Step = eStep.LoadWait;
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
						// Repeats every frame until the help UI component is found in the loaded
						// child scene.
						bool isSetUpSucceed = this.SetupAndPlayUI();

						if (isSetUpSucceed == false)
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
							if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut == true)
							{
								this.m_NextState = (int)eState.End;
							}
							else
							{
								this.m_NextState = MenuMain.STATE_MENU_TOP;
							}

							// The next state is decided before the unload starts and returned only
							// once the unload completes, with -1 on the frames in between.
							SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(this.m_ChildSceneID);

							this.m_Step = eStep.UnloadChildSceneWait;
						}
					}
					break;

				case eStep.UnloadChildSceneWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(this.m_ChildSceneID) == true)
					{
						this.m_Step = eStep.None;

						return this.m_NextState;
					}
					break;
			}

			return -1;
		}

		public bool SetupAndPlayUI()
		{
			this.m_UI = UIUtility.GetMenuComponent<MenuHelpUI>(SceneDefine.CHILD_SCENE_INFOS[this.m_ChildSceneID].m_SceneName);

			if(this.m_UI == null)
			{
				return false;
			}

			this.m_UI.Setup();

			this.m_UI.PlayIn();

			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(this.OnClickBackButton);

			return true;
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			// 基底クラスのSE再生処理(MenuStateBase).
			base.OnClickBackButton(isCallFromShortCut);

			this.GoToMenuEnd();
		}

		private void OnClickButton()
		{
		}

		private void GoToMenuEnd()
		{
			// UIアニメーションが終了したらステートを終了する.
			this.m_UI.PlayOut();
		}
	}
}
