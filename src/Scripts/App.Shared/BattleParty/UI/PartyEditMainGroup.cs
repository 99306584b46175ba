/*
 * Main group of the battle party edit screen. Setup fills in defaults and passes them to the base:
 * the page from local save and the player's battle parties. Resetup adds the cost line for the
 * shown page.
 */
using UnityEngine;

namespace Star
{
	namespace UI
	{
		namespace Edit
		{
			/// <summary>
			/// バトルパーティ編成画面のメイン部分. プレイヤーのバトルパーティを、選んでいたパーティのページから出す.
			/// </summary>
			public class PartyEditMainGroup : PartyEditMainGroupBase
			{
				#region serialize variables
				[SerializeField] UnityEngine.UI.Text	m_CostText					= null;
				#endregion serialize variables

				#region public funcs
				public override void Setup(PartyEditUIBase ui, eMode mode = eMode.Edit, int startPartyIndex = -1, EquipWeaponPartiesController parties = null)
				{
					// A negative start index means "use the saved page". EditState_PartyEdit
					// writes that value when a slot is chosen.
					if(startPartyIndex < 0)
					{
						startPartyIndex = LocalSaveData.Inst.SelectedPartyIndex;
					}

					if(parties == null)
					{
						// With no parties given, the controller is built from the player's current
						// battle parties.
						parties = new EquipWeaponManagedBattlePartiesController().SetupEx();
					}

					base.Setup(ui, mode, startPartyIndex, parties);
				}

				// ページのコスト表示.
				public override void Resetup()
				{
					base.Resetup();
					// The text is the page's total cost over the player's party cost limit. For
					// example, a total of 12 with PartyCost 40 shows "コスト 12/40".
					m_CostText.text = "コスト " + EditUtility.CalcPartyTotalCostAt(SelectPartyIndex) + "/" + SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserData.PartyCost;
				}
				#endregion public funcs
			}
		}
	}
}
