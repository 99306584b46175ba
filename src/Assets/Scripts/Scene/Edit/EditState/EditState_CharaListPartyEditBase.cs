/*
 * Base state for picking a party member from the shared character list. Derived states adjust it
 * through three virtual hooks: SetListEditMode configures the list before Setup,
 * OnStateUpdateMainOnClickButton reacts when the menu ends, and GetDefaultNextSceneState gives the
 * destination. The step flow matches the other list states but without tips or mission pop-ups. It
 * also opens a scene info window, which GoToMenuEnd closes.
 */
using UnityEngine;
using Galvitia;

namespace Star
{
	/// <summary>
	/// 編成キャラリスト表示.
	/// </summary>
	public class EditState_CharaListPartyEditBase : EditState
	{
		private enum eStep
		{
			None = -1,

			First = 0,
			LoadWait,
			PlayIn,
			Main
		}

		private eStep m_Step = eStep.None;

		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.CharaListUI;

		public EditState_CharaListPartyEditBase(EditMain owner) : base(owner)
		{

		}
		public override int GetStateID()
		{
			return EditMain.STATE_CHARALIST_PARTY_EDIT;
		}

		public override void OnStateEnter()
		{
			m_Step = eStep.First;
		}

		/// <summary>
		/// Destination after a normal close; Main takes its next state from here whenever no
		/// shortcut was used.
		/// </summary>
		public virtual int GetDefaultNextSceneState()
		{
			return EditMain.STATE_PARTY_EDIT;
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
				if(SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(m_ChildSceneID)) 
				{
					SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(m_ChildSceneID);
						
					m_Step = eStep.PlayIn;
				}
			}
			break;
			case eStep.PlayIn:
			{
				// Repeats each frame until the list component can be found.
				bool done = SetupAndPlayUI();
				if (!done)
				{
					break;
				}

				m_Step = eStep.Main;
			}
			break;
			case eStep.Main:
			{
				if (m_Owner.CharaListUI.IsMenuEnd())
				{
					if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
					{
						m_NextState = GameStateMain.STATEID_FINAL;
					}
					else
					{
						// The hook runs before the next state is read, so an override can act on
						// the list's result first.
						OnStateUpdateMainOnClickButton();

						m_NextState = GetDefaultNextSceneState();
					}

					m_Step = eStep.None;
					return m_NextState;
				}

			}
				break;
			}
			return -1;
		}
		
		protected virtual void OnStateUpdateMainOnClickButton()
		{

		}
		
		/// <summary>
		/// Setup to Play UI.
		/// </summary>
		public bool SetupAndPlayUI()
		{
			// Re-fetches the component each time; the mode hook runs before Setup.
			m_Owner.CharaListUI = UIUtility.GetMenuComponent<Star.UI.Edit.CharaListUI>(SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);
			if (m_Owner.CharaListUI == null)
			{
				return false;
			}

			SetListEditMode();
			m_Owner.CharaListUI.Setup();

			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetSceneInfo(Star.UI.Global.GlobalSceneInfoWindow.eBackButtonIconType.Back, eSceneInfo.CharaList);
			
			m_Owner.CharaListUI.PlayIn();

			return true;
		}

		protected virtual void SetListEditMode()
		{
			// The default mode uses the locally saved party index and the member slot chosen in
			// GlobalParam.
			m_Owner.CharaListUI.SetPartyEditMode(LocalSaveData.Inst.SelectedPartyIndex, SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedPartyMemberIndex);
		}
	
		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);
			GameGlobalParameter param = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam;
			// Leaving through a shortcut with unsaved party edits first sends all parties. The
			// list plays out only from the success callback, so a failed or cancelled send keeps
			// the list open.
			if (isCallFromShortCut && param.IsDirtyPartyEdit)
			{
				m_Owner.Request_BattlePartySetAll(GoToMenuEnd);
			}
			else
			{
				GoToMenuEnd();
			}
		}

		/// <summary>
		/// Closes the scene info window opened in SetupAndPlayUI, then plays the list out.
		/// </summary>
		private void GoToMenuEnd()
		{
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.CloseSceneInfo();

			m_Owner.CharaListUI.PlayOut();
		}

		private void OnResponse_BattlePartySetAll(Galvitia.MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Battlepartysetall response = PlayerResponse.Battlepartysetall(
				wwwParam,
				ResponseCommon.DialogType.None
				);
			if (response == null)
			{
				return;
			}
			
			// 汎用エラー処理
			WWWTypes.ResultCode result = response.GetResult();
			if(result != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(ResultExtension.ToMessageString(result));
				return;
			}

			SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsDirtyPartyEdit = false;

			GoToMenuEnd();
		}
	}
}
