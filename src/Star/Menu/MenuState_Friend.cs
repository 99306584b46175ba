/*
 * Shows the friend screen as a per-frame step machine. It clears the friend-start flag, loads and
 * activates the friend child scene, and sets up its UI with the global back button and a
 * friend-room callback. It then waits for the menu to end, picks the next state, unloads the child
 * scene and returns that state once the unload completes. The back button and the room callback
 * both end the screen by playing the UI out; the room callback also marks room mode.
 */
using Star.UI.Menu;

namespace Star
{
	public class MenuState_Friend : MenuState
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

		private MenuFriendUI m_UI;
		/// <summary>
		/// Set by the friend-room callback. It is checked first when the menu ends, so a room visit
		/// wins over shortcut or home routing.
		/// </summary>
		private bool m_IsRoomInMode = false;
		
		private eStep m_Step = eStep.None;
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.MenuFriendUI;

		public MenuState_Friend(MenuMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return MenuMain.STATE_MENU_FRIEND;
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
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuFriendStart = false;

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
							// The order decides the exit. Room mode goes to Room, a selected
							// shortcut ends the menu without setting a transit scene here, the
							// back-to-home flag goes to Town, and otherwise control returns to the
							// menu top.
							if (m_IsRoomInMode == true)
							{
								this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Room;
								this.m_NextState = (int)eState.End;
							}
							else if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut == true)
							{
								this.m_NextState = (int)eState.End;
							}
							else if( SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuBackToHome == true)
							{
								this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
								this.m_NextState = (int)eState.End;
							}
							else
							{
								this.m_NextState = MenuMain.STATE_MENU_TOP;
							}

							SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(this.m_ChildSceneID);

							this.m_Step = eStep.UnloadChildSceneWait;
						}
					}
					break;

				case eStep.UnloadChildSceneWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(this.m_ChildSceneID) == true)
					{
						this.m_Step = eStep.None;

						// Returned only after the unload finishes; -1 is returned on every other
						// frame.
						return this.m_NextState;
					}
					break;
			}

			return -1;
		}

		public bool SetupAndPlayUI()
		{
			this.m_UI = UIUtility.GetMenuComponent<MenuFriendUI>(SceneDefine.CHILD_SCENE_INFOS[this.m_ChildSceneID].m_SceneName);

			if(this.m_UI == null)
			{
				return false;
			}

			this.m_UI.Setup();

			SingletonMonoBehaviour <GameSystem>.Inst.GlobalUI.Open();

			// When the back-to-home flag is set, as Init does when it launches straight into this
			// screen, the back button shows a Home icon instead of Back.
			if(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsMenuBackToHome == false)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Back, eSceneInfo.Friend);
			}
			else
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Home, eSceneInfo.Friend);
			}

			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(this.OnClickBackButton);

			this.m_UI.OnFriendRoom += this.OnFriendRoomCallBack;
			
			return true;
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			// Pressing the Friend shortcut while already on this screen only clears the shortcut
			// selection and keeps the screen open. Any other press closes the scene info and plays
			// the UI out.
			if (isCallFromShortCut == true && SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SelectedShortCutButton == UI.Global.GlobalUI.eShortCutButton.Friend)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.ResetSelectedShortCut();
			}
			else
			{
				// 基底クラスのSE再生処理(MenuStateBase).
				base.OnClickBackButton(isCallFromShortCut);

				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.CloseSceneInfo();

				this.GoToMenuEnd();
			}
		}

		private void OnFriendRoomCallBack()
		{
			this.m_IsRoomInMode = true;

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
