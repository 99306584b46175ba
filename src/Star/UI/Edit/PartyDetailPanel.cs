/*
 * Party summary panel. It lists the party name with the total cost, then one line per member.
 * MemberText is shared with the slot panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティ詳細のパネル. パーティ名、コストの合計、メンバーを出す.
	/// </summary>
	public class PartyDetailPanel : EnumerationPanelCoreBase
	{
		[SerializeField]
		private Text m_Text = null;

		public void Apply(PartyPanelData data)
		{
			int cost = 0;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(data.m_PartyName);
			foreach (EquipWeaponPartyMemberController member in data.m_Members)
			{
				// Every member's cost is added, including empty and locked slots, whatever GetCost
				// returns for them.
				cost += member.GetCost();
				sb.Append("\n").Append(MemberText(member));
			}
			// The cost is inserted right after the name once the total is known. For example,
			// "Party1 コスト 12\nName Lv.5/20".
			m_Text.text = sb.Insert(data.m_PartyName.Length, " コスト " + cost).ToString();
		}

		public static string MemberText(EquipWeaponPartyMemberController member)
		{
			switch (member.GetCharacterDataType())
			{
				// Empty and locked slots return early, before any database lookup.
				case eCharacterDataType.Empty: return "-";
				case eCharacterDataType.Lock: return "ロック";
			}
			DatabaseManager db = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			string text = db.CharaListDB.GetParam(member.GetCharaId()).m_Name + " Lv." + member.GetLv() + "/" + member.GetMaxLv();
			// A negative weapon ID means no weapon is shown.
			if (member.GetWeaponId() >= 0)
			{
				text += " " + db.WeaponListDB.GetParam(member.GetWeaponId()).m_WeaponName;
			}
			return text;
		}
	}
}
