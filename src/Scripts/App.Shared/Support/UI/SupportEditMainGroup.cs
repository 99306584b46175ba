/*
 * Main group for the support-party editor. It picks default party data and a default start index
 * when none are given, then adjusts the page signals, name-change button, reset button and message
 * text to the mode. In View mode it forwards the owning UI's button clicks to m_OnClickView.
 */
using UnityEngine;
using UI = UnityEngine.UI;

namespace Star
{
	namespace UI
	{
		namespace Edit
		{
			public class SupportEditMainGroup : PartyEditMainGroupBase
			{
				#region serialize variables
				[SerializeField] UnityEngine.UI.Text	m_Message					= null;
				[SerializeField] protected	CustomButton m_ResetButton	= null;
				#endregion serialize variables

				#region public funcs
				public override void Setup(PartyEditUIBase ui, eMode mode = eMode.Edit, int startPartyIndex = -1, EquipWeaponPartiesController parties = null)
				{
					// Setup does nothing until the game system exists and reports itself
					// available.
					if(SingletonMonoBehaviour<GameSystem>.Inst == null || !SingletonMonoBehaviour<GameSystem>.Inst.IsAvailable())
					{
						return;
					}

					if(startPartyIndex < 0)
					{
						// A negative index falls back to the support party that is stored as
						// selected.
						startPartyIndex = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedSupportPartyIndex;
					}

					if(parties == null)
					{
						// Without supplied parties it builds a managed controller over the user's
						// own support parties; SupportEditUI instead passes an unmanaged one with
						// index 0, so both defaults are skipped.
						parties = new EquipWeaponManagedSupportPartiesController().SetupEx();
					}

					base.Setup(ui, mode, startPartyIndex, parties);

					GetScroll().SetPageSignalActive(mode != eMode.View);

					switch(mode)
					{
						// Party renaming is offered only in Edit and Quest modes.
						case eMode.Edit:		SetOpenNameChangeButtonInteractive(true); break;
						case eMode.Quest:		SetOpenNameChangeButtonInteractive(true); break;
						case eMode.QuestStart:	SetOpenNameChangeButtonInteractive(false); break;
						case eMode.View:		SetOpenNameChangeButtonInteractive(false); break;
					}

					SetPartyScrollEditMode(mode);


					// Reset is usable only while the selected support party has at least one
					// member.
					m_ResetButton.Interactable	= !EditUtility.IsEmptySupportParty(GetScroll().SelectPartyIdx);
					if(mode == eMode.View)
					{
						ui.OnClickButton += OnClickView;
						m_Message.text = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.GetTextCommon(eText_CommonDB.SupportEditFriendSupportMessage);
					}
					else
					{
						m_Message.text = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.GetTextCommon(eText_CommonDB.SupportEditMessage);
					}

					if(m_ResetButton != null) {
						m_ResetButton.gameObject.SetActive(mode != eMode.View);
					}
				}

				public override void OnChangePage()
				{
					base.OnChangePage();
					// After a page turn the reset button is re-evaluated for the newly selected
					// party.
					m_ResetButton.Interactable	= !EditUtility.IsEmptySupportParty(GetScroll().SelectPartyIdx);
				}
				#endregion public funcs

				#region private funcs
				void OnClickView()
				{
					Action_Ext.Call(m_OnClickView);
				}
				#endregion private funcs

				#region public delegate
				public System.Action	m_OnClickView;
				#endregion public delegate
			}
		}
	}
}
