/*
 * One page's party name and member controllers; the member list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Star.UI.Edit
{
	/// <summary>
	/// 1ページ分のパーティの表示用データ.
	/// </summary>
	public class PartyPanelData
	{
		public string m_PartyName;
		public List<EquipWeaponPartyMemberController> m_Members = new List<EquipWeaponPartyMemberController>();
	}
}
