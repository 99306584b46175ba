/*
 * Top menu state run as a step machine. It loads the MenuTopUI child scene additively and
 * activates it, finds and sets up the UI, and opens the global UI with a back-button handler. It
 * then waits for the menu to end, unloads the child scene, and returns the next state ID only
 * after unloading finishes. OnStateUpdate returns -1 on every frame that stays in this state. The
 * next state comes from the selected button; some buttons also set the owner's next scene, and the
 * back path picks the town unless a shortcut was used.
 */
using Star.UI.Menu;

namespace Star
{
	/// <summary>
	/// メニューのトップ. 選ばれたボタンのステートへ. 戻るボタンはタウンへ.
	/// </summary>
	public class MenuState_Top : MenuState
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

		private MenuTopUI m_UI;

		/// <summary>
		/// Stays None until OnStateEnter sets First. While None, no case matches and every update
		/// returns -1.
		/// </summary>
		private eStep m_Step = eStep.None;
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.MenuTopUI;

		public MenuState_Top(MenuMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return MenuMain.STATE_MENU_TOP;
		}

		public override void OnStateEnter()
		{
			this.m_Step = eStep.First;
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
					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(this.m_ChildSceneID, true);
					this.m_Step = eStep.LoadWait;
					break;

				case eStep.LoadWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(this.m_ChildSceneID) == true)
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(this.m_ChildSceneID);
						this.m_Step = eStep.PlayIn;
					}
					break;

				case eStep.PlayIn:
					this.m_UI = UIUtility.GetMenuComponent<MenuTopUI>(SceneDefine.CHILD_SCENE_INFOS[this.m_ChildSceneID].m_SceneName);
					// If the component isn't found, the step is left unchanged and retried on the
					// next update.
					if (this.m_UI == null)
					{
						break;
					}
					this.m_UI.Setup();
					this.m_UI.PlayIn();
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Open();
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(this.OnClickBackButton);
					this.m_Step = eStep.Main;
					break;

				case eStep.Main:
					if (this.m_UI.IsMenuEnd() == true)
					{
						// The next state is worked out before unloading starts, while m_UI still
						// holds SelectButton.
						this.m_NextState = this.GetNextState();
						SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(this.m_ChildSceneID);
						this.m_Step = eStep.UnloadChildSceneWait;
					}
					break;

				case eStep.UnloadChildSceneWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(this.m_ChildSceneID) == true)
					{
						this.m_Step = eStep.None;
						// The step goes back to None, so any further updates do nothing and return
						// -1.
						return this.m_NextState;
					}
					break;
			}
			return -1;
		}

		private int GetNextState()
		{
			// Buttons not matched here fall through to the back-button path below.
			switch (this.m_UI.SelectButton)
			{
				case MenuTopUI.eButton.UserInfo: return MenuMain.STATE_MENU_USERINFO;
				case MenuTopUI.eButton.Friend: return MenuMain.STATE_MENU_FRIEND;
				case MenuTopUI.eButton.Library: return MenuMain.STATE_MENU_LIBRARY;
				case MenuTopUI.eButton.Help: return MenuMain.STATE_MENU_HELP;
				case MenuTopUI.eButton.Option: return MenuMain.STATE_MENU_OPTION;
				case MenuTopUI.eButton.Notification: return MenuMain.STATE_MENU_NOTIFICATION;
				case MenuTopUI.eButton.PlayerMoveConfiguration: return MenuMain.STATE_MENU_PLAYER_MOVE_CONFIGURATION;
				case MenuTopUI.eButton.PurchaseHistory: return MenuMain.STATE_MENU_PURCHASE_HISTORY;
				// 公式サイト・Twitter: 開くページもブラウザも無いので、メニューを開き直す.
				case MenuTopUI.eButton.OfficialSite:
					this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Menu;
					return MenuMain.STATE_MENU_OFFICIALSITE;
				case MenuTopUI.eButton.Twitter:
					this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Menu;
					return MenuMain.STATE_MENU_TWITTER;
				case MenuTopUI.eButton.Title:
					this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Title;
					return MenuMain.STATE_MENU_TITLE;
			}
			// 戻るボタン(またはショートカット).
			if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut == false)
			{
				this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
			}
			// Returned for the back press and for any button the switch does not handle.
			return (int)eState.End;
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);
			// Besides the base call, this handler only plays the menu out. The transition itself
			// happens later, in the Main step, once IsMenuEnd reports true.
			this.m_UI.PlayOut();
		}
	}
}
