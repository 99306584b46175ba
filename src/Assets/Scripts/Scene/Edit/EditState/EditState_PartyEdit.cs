/*
 * Drives the party edit screen as a step machine run once per frame by OnStateUpdate. On entry it
 * snapshots the party data if it came from the edit top. It then loads the child scene, activates
 * it, sets up the UI and hooks the callbacks. It waits for the menu to end, picks the next state,
 * unloads the scene and only then returns that state ID. Picking a slot stores the party page and
 * slot index for the character list. The back button first sends the party setup when GlobalParam
 * marks it dirty.
 */
using Star.UI.Edit;

namespace Star
{
	/// <summary>
	/// パーティ編成. 編集モードのパーティ編成画面を出す. スロットを選ぶとキャラリストへ. 戻る時に未送信の編成があれば送る.
	/// </summary>
	public class EditState_PartyEdit : EditState
	{
		/// <summary>
		/// Steps run in declaration order; None means idle, and OnStateUpdate then does nothing and
		/// returns -1.
		/// </summary>
		private enum eStep
		{
			None = -1,
			First = 0,
			LoadWait,
			PlayIn,
			Main,
			UnloadChildSceneWait,
		}

		private PartyEditUI m_UI;

		private eStep m_Step = eStep.None;
		/// <summary>
		/// The same child scene ID is used for load, activation, UI lookup and unload, so all four
		/// steps refer to one scene.
		/// </summary>
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.PartyEditUI;

		public EditState_PartyEdit(EditMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return EditMain.STATE_PARTY_EDIT;
		}

		public override void OnStateEnter()
		{
			// トップから来た時点の編成を、戻す用に保存.
			if (m_Owner.PrevStateID == EditMain.STATE_EDIT_TOP)
			{
				m_Owner.SavePartyData();
			}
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
					// The load is asynchronous; LoadWait polls the SceneLoader every frame until
					// it reports completion.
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
					// If the UI component is not found yet, the step stays PlayIn and the lookup
					// is retried on the next frame.
					m_UI = UIUtility.GetMenuComponent<PartyEditUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);
					if (m_UI == null)
					{
						break;
					}
					m_UI.Setup(PartyEditUIBase.eMode.Edit);
					// Setup must run before PlayIn, and the slot callback must be hooked before
					// the player can press anything.
					m_UI.OnClickButton += OnClickCharaButton;
					m_UI.PlayIn();
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(Star.UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Back, eSceneInfo.PartyEdit);
					m_Step = eStep.Main;
					break;

				case eStep.Main:
					if (m_UI.IsMenuEnd())
					{
						// A global shortcut overrides the local choice and leaves the edit scene.
						// Otherwise a Chara button press goes to the character list, and any other
						// end, such as the back button, goes to the edit top.
						if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
						{
							m_NextState = GameStateMain.STATEID_FINAL;
						}
						else
						{
							m_NextState = m_UI.SelectButton == PartyEditUIBase.eButton.Chara ? EditMain.STATE_CHARALIST_PARTY_EDIT : EditMain.STATE_EDIT_TOP;
						}
						SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(m_ChildSceneID);
						m_Step = eStep.UnloadChildSceneWait;
					}
					break;

				case eStep.UnloadChildSceneWait:
					// The next state is returned only after the unload finishes, so the following
					// state never runs with this scene still loaded.
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(m_ChildSceneID))
					{
						m_Step = eStep.None;
						return m_NextState;
					}
					break;
			}
			// -1 tells the caller to stay in this state.
			return -1;
		}

		// スロットを選んだ. そのページとスロットを覚えてキャラリストへ.
		private void OnClickCharaButton()
		{
			// The party page is written to local save so PartyEditMainGroup reopens that page. The
			// slot index goes only to GlobalParam for the character list.
			LocalSaveData.Inst.SelectedPartyIndex = m_UI.SelectPartyChara.GetPartyIndex();
			LocalSaveData.Inst.Save();
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedPartyMemberIndex = m_UI.SelectPartyChara.GetPartySlotIndex();
			m_UI.PlayOut();
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);
			// When there are unsent edits, GoToMenuEnd runs as the callback of the send request,
			// so the screen closes only after the response. Otherwise it closes at once.
			if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsDirtyPartyEdit)
			{
				m_Owner.Request_BattlePartySetAll(GoToMenuEnd);
			}
			else
			{
				GoToMenuEnd();
			}
		}

		private void GoToMenuEnd()
		{
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.CloseSceneInfo();
			m_UI.PlayOut();
		}
	}
}
