/*
 * Battle party edit screen: removing a member goes through EditUtility for the battle party, and
 * the detail view opens on the selected party character.
 */
namespace Star
{
	namespace UI
	{
		namespace Edit
		{
			/// <summary>
			/// バトルパーティ編成画面.
			/// </summary>
			public class PartyEditUI : PartyEditUIBaseExGen<PartyEditMainGroup>
			{
				#region CallBack
				protected override void RemoveMember(int partyIndex, int memberIndex)
				{
					EditUtility.RemoveBattlePartyMember(partyIndex, memberIndex);
				}

				public override void OpenCharaDetailPlayer()
				{
					SingletonMonoBehaviour<CharaDetailPlayer>.Inst.Open(m_MainGroupEx.SelectPartyChara);
				}
				#endregion
			}
		}
	}
}
