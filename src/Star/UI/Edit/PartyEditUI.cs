using System.Collections.Generic;
using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティ編成画面. パーティごとにメンバーとコストを並べる. メンバーのボタンでそのスロットを選ぶ.
	/// </summary>
	public class PartyEditUI : MenuUIBase
	{
		public enum eButton
		{
			None = -1,
			Member,
		}

		[SerializeField]
		private Transform m_Content = null;

		public eButton SelectButton { get; private set; }
		public int SelectPartyIndex { get; private set; }
		public int SelectMemberIndex { get; private set; }

		public override void Setup()
		{
			base.Setup();
			SelectButton = eButton.None;
			UserDataManager udm = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
			List<string> texts = new List<string>();
			for (int i = 0; i < udm.UserBattlePartyDatas.Count; i++)
			{
				UserBattlePartyData party = udm.UserBattlePartyDatas[i];
				List<string> names = new List<string>();
				for (int j = 0; j < party.GetSlotNum(); j++)
				{
					UserCharacterData chara = udm.GetUserCharaData(party.GetMemberAt(j));
					names.Add(chara == null ? "-" : SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaListDB.GetParam(chara.Param.CharaID).m_Name);
				}
				texts.Add(party.PartyName + ": " + string.Join(" / ", names) + "  コスト " + EditUtility.CalcPartyTotalCostAt(i) + "/" + udm.UserData.PartyCost);
			}
			SetListTexts(m_Content, texts);
		}

		public void OnClickMemberButton(int partyIndex, int memberIndex)
		{
			SelectButton = eButton.Member;
			SelectPartyIndex = partyIndex;
			SelectMemberIndex = memberIndex;
			PlayOut();
		}
	}
}
