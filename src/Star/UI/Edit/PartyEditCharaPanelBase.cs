/*
 * One party slot panel that shows PartyDetailPanel.MemberText: "-" for empty, "ロック" for locked, or
 * the name, level and weapon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティの1スロットのキャラのパネル. キャラと武器、空き/ロックを出す.
	/// </summary>
	public class PartyEditCharaPanelBase : MonoBehaviour
	{
		[SerializeField]
		private Text m_Text = null;

		public void Apply(EquipWeaponPartyMemberController member)
		{
			m_Text.text = PartyDetailPanel.MemberText(member);
		}
	}
}
