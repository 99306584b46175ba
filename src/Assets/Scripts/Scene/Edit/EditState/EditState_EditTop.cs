/*
 * Loads the edit top child scene, shows its UI with the global header, and waits for the menu to
 * end. The pressed button then picks the next edit state, or the shortcut or back path ends the
 * scene. The choice is kept in m_NextState while the child scene unloads and is returned only once
 * unloading completes.
 */
using Star.UI.Edit;

namespace Star
{
	/// <summary>
	/// 編成トップ. 選ばれたボタンのステートへ. 戻るボタンはタウンへ.
	/// </summary>
	public class EditState_EditTop : EditState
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

		private EditTopUI m_UI;

		private eStep m_Step = eStep.None;
		/// <summary>
		/// The same child scene ID is used for load, activation, lookup and unload.
		/// </summary>
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.EditTopUI;

		public EditState_EditTop(EditMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return EditMain.STATE_EDIT_TOP;
		}

		public override void OnStateEnter()
		{
			m_Step = eStep.First;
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
					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(m_ChildSceneID, true);
					m_Step = eStep.LoadWait;
					break;

				case eStep.LoadWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(m_ChildSceneID))
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(m_ChildSceneID);
						m_Step = eStep.PlayIn;
					}
					break;

				case eStep.PlayIn:
					// GetMenuComponent finds nothing until the loaded scene's UI exists, so this
					// step is retried each update.
					m_UI = UIUtility.GetMenuComponent<EditTopUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);
					if (m_UI == null)
					{
						break;
					}
					m_UI.Setup();
					m_UI.PlayIn();
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Open();
					// The global back button is routed to OnClickBackButton below, which plays the
					// UI out.
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(Star.UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Home, eSceneInfo.Edit);
					m_Step = eStep.Main;
					break;

				case eStep.Main:
					if (m_UI.IsMenuEnd())
					{
						// The next state is read while m_UI's scene is still loaded, because the
						// unload is requested right after.
						m_NextState = GetNextState();
						SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(m_ChildSceneID);
						m_Step = eStep.UnloadChildSceneWait;
					}
					break;

				case eStep.UnloadChildSceneWait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(m_ChildSceneID))
					{
						m_Step = eStep.None;
						return m_NextState;
					}
					break;
			}
			return -1;
		}

		private int GetNextState()
		{
			// A shortcut chosen in the global UI ends the scene without setting NextTransitSceneID
			// here.
			if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
			{
				return GameStateMain.STATEID_FINAL;
			}
			switch (m_UI.SelectButton)
			{
				case EditTopUI.eButton.PartyEdit: return EditMain.STATE_PARTY_EDIT;
				case EditTopUI.eButton.SupportEdit: return EditMain.STATE_SUPPORT_EDIT;
				case EditTopUI.eButton.MasterEquip: return EditMain.STATE_MASTER_EQUIP;
				case EditTopUI.eButton.Upgrade: return EditMain.STATE_CHARALIST_UPGRADE;
				case EditTopUI.eButton.LimitBreak: return EditMain.STATE_CHARALIST_LIMITBREAK;
				case EditTopUI.eButton.Evolution: return EditMain.STATE_CHARALIST_EVOLUTION;
				case EditTopUI.eButton.CharaListView: return EditMain.STATE_CHARALIST_VIEW;
			}
			// 戻るボタン.
			m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
			return GameStateMain.STATEID_FINAL;
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.CloseSceneInfo();
			m_UI.PlayOut();
		}
	}
}
