/*
 * Shows the shared character list in evolution mode and hands over to the next edit state when the
 * player leaves it. OnStateUpdate steps through First, LoadWait, PlayIn and Main. It loads the
 * list child scene only if the owner has no list UI yet, and it returns -1 on every frame it
 * stays. Choosing a character stores its managed id in GlobalParam before moving to
 * STATE_EVOLUTION.
 */
using UnityEngine;
using Galvitia;
using GameDefine;

namespace Star
{
	/// <summary>
	/// 進化キャラリスト表示.
	/// </summary>
	public class EditState_CharaListEvolution : EditState
	{
		private enum eStep
		{
			None = -1,

			First = 0,
			LoadWait,
			PlayIn,
			Main
		}

		/// <summary>
		/// Reset to None on leaving Main, so later updates do nothing until OnStateEnter sets First
		/// again.
		/// </summary>
		private eStep m_Step = eStep.None;

		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.CharaListUI;

		public EditState_CharaListEvolution(EditMain owner) : base(owner)
		{

		}
		public override int GetStateID()
		{
			return EditMain.STATE_CHARALIST_EVOLUTION;
		}

		public override void OnStateEnter()
		{
			m_Step = eStep.First;
		}

		public override void OnStateExit()
		{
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
				if (m_Owner.CharaListUI != null)
				{
					m_Step = eStep.PlayIn;
				}
				else
				{
					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(m_ChildSceneID, true);
					m_Step = eStep.LoadWait;
				}
			}
			break;
			case eStep.LoadWait:
			{
				// The child scene is activated only after its async load has completed.
				if(SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(m_ChildSceneID)) 
				{
					SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(m_ChildSceneID);
						
					m_Step = eStep.PlayIn;
				}
			}
			break;
			case eStep.PlayIn:
			{
				// Retried every frame until the list component can be found in the child scene.
				bool done = SetupAndPlayUI();
				if (!done)
				{
					break;
				}
				
				// Tips and mission pop-ups are enabled only after the list has begun playing in.
				SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.OpenTipsWindowIfNotOccurred(eTutorialTipsListDB.FIRST_CHARA_EVOLUTION);

				MissionManager.SetPopUpActive(eXlsPopupTiming.PopEdit, true);

				m_Step = eStep.Main;
			}
			break;
			case eStep.Main:
			{
				if (m_Owner.CharaListUI.IsMenuEnd())
				{
					// A shortcut press takes priority over any list button and ends the scene
					// through STATEID_FINAL. Otherwise SELECT goes to evolution and any other
					// button returns to the top.
					if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
					{
						m_NextState = GameStateMain.STATEID_FINAL;
					}
					else
					{
						Star.UI.Edit.CharaListUI.eButton button = m_Owner.CharaListUI.SelectButton;
						if (button == Star.UI.Edit.CharaListUI.eButton.SELECT)
						{
							SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID = m_Owner.CharaListUI.SelectCharaMngID;
							m_NextState = EditMain.STATE_EVOLUTION;
						}
						else
						{
							m_NextState = EditMain.STATE_EDIT_TOP;
						}
					}

					m_Step = eStep.None;
					return m_NextState;
				}
			}
				break;
			}
			return -1;
		}
		
		/// <summary>
		/// Setup to Play UI.
		/// </summary>
		public bool SetupAndPlayUI()
		{
			// Fetches the component again even if the owner already holds one, and switches to
			// evolution mode before Setup.
			m_Owner.CharaListUI = UIUtility.GetMenuComponent<Star.UI.Edit.CharaListUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);
			if (m_Owner.CharaListUI == null)
			{
				return false;
			}

			m_Owner.CharaListUI.SetEvolutionMode();
			m_Owner.CharaListUI.Setup();

			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
			
			m_Owner.CharaListUI.PlayIn();

			return true;
		}
	
		/// <summary>
		/// The back button only plays the list out; Main then chooses the next state once the list
		/// reports that its menu has ended.
		/// </summary>
		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);

			GoToMenuEnd();
		}

		private void GoToMenuEnd()
		{
			m_Owner.CharaListUI.PlayOut();
		}
	}
}
