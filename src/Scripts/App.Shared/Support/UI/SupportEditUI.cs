/*
 * Support-party edit screen built on the generic party-edit base. It wraps a single support list
 * and party name into an unmanaged party and starts on index 0. It also routes view clicks to the
 * character detail step and supplies the support-specific member removal, detail opener and
 * stored-name lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UI = UnityEngine.UI;
using Star.UI.Edit;

namespace Star
{
	namespace UI
	{
		namespace Edit
		{
			public class SupportEditUI : PartyEditUIBaseExGen<SupportEditMainGroup>
			{
				#region private members
				const int		PARTYPANEL_CHARA_ALL	= 8;
				const int		PARTYPANEL_CHARA_ENABLES	= 8;
				#endregion

				#region Setup
				public void Setup(List<UserSupportData> supportDatas, string partyName, int supportLimit, eMode mode = eMode.View)
				{
					// A null list leaves the screen without any setup.
					if(supportDatas == null)
					{
						return;
					}

					List<EquipWeaponUnmanagedSupportPartiesController.UnmanagedSupportPartyInformation>	partyInformations
						= new List<EquipWeaponUnmanagedSupportPartiesController.UnmanagedSupportPartyInformation>();
					partyInformations.Add(
						new EquipWeaponUnmanagedSupportPartiesController.UnmanagedSupportPartyInformation()
						{
							supportDatas	= supportDatas,
							partyName		= partyName
						}
					);
					EquipWeaponUnmanagedSupportPartiesController	parties
						= new EquipWeaponUnmanagedSupportPartiesController().SetupEx(partyInformations, supportLimit);
					// There is only one wrapped party, so the start index is fixed at 0.
					Setup(mode, 0, parties);
				}

				public override void Setup(eMode mode = eMode.Edit, int startPartyIndex = -1, EquipWeaponPartiesController parties = null)
				{
					// The handler is attached before base.Setup, which in View mode makes the main
					// group forward the UI's button clicks to it.
					m_MainGroupEx.m_OnClickView += OnClickView;
					
					base.Setup(mode, startPartyIndex, parties);
				}
				#endregion Setup

				#region CallBack
				public void OnClickView()
				{
					ChangeStep(eStep.CharaDetail);
				}

				protected override void UpdateStepEnd(){
				}

				protected override void RemoveMember(int partyIndex, int memberIndex)
				{
					EditUtility.RemoveSupportPartyMember(partyIndex, memberIndex);
				}

				public override void OpenCharaDetailPlayer()
				{
					// Opens details for the party slot character rather than looking one up by
					// management ID.
					SingletonMonoBehaviour<CharaDetailPlayer>.Inst.Open(m_MainGroupEx.SelectPartyChara);
				}

				public override string GetGlobalParamPartyName(long partyMngId)
				{
					return SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserSupportPartyData(m_MainGroupEx.SelectPartyMngID).PartyName;
				}

				public override void OnChangePage()
				{
					// Forwarding the page change lets the main group re-evaluate its reset button.
					base.OnChangePage();
					m_MainGroupEx.OnChangePage();
				}
				#endregion
			}
		}
	}
}
