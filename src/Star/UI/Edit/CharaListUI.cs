/*
 * Character list whose row text depends on a mode. The mode is set by one of the Set methods
 * before Setup. Setup builds one row per owned character in UserCharaDatas order. A click uses
 * that same index, so the rows and the data must not be reordered in between. In view mode a click
 * opens the character detail; in the other modes it records the managed ID and plays out for the
 * owner to read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// キャラ一覧. モード(編成/強化/限界突破/進化/閲覧)に合わせた情報を並べる. キャラを選ぶと記録してアウトする
	/// (閲覧モードはそのキャラの詳細を開く).
	/// </summary>
	public class CharaListUI : MenuUIBase
	{
		public enum eButton
		{
			None = -1,
			SELECT,
		}

		private enum eMode
		{
			PartyEdit,
			LimitBreak,
			Evolution,
			Upgrade,
			View,
		}

		[SerializeField]
		private Transform m_Content = null;

		private eMode m_Mode;
		private UserBattlePartyData m_Party;
		/// <summary>
		/// Used only in party edit mode, to mark the character occupying the slot being edited.
		/// </summary>
		private int m_MemberIndex;

		public eButton SelectButton { get; private set; }
		public long SelectCharaMngID { get; private set; }

		public void SetPartyEditMode(int partyIndex, int memberIndex)
		{
			// partyIndex indexes UserBattlePartyDatas directly.
			SetPartyEditMode(SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserBattlePartyDatas[partyIndex], memberIndex);
		}

		// サポートパーティも同じ.
		public void SetPartyEditMode(UserBattlePartyData party, int memberIndex)
		{
			m_Mode = eMode.PartyEdit;
			m_Party = party;
			m_MemberIndex = memberIndex;
		}

		public void SetLimitBreakMode()
		{
			m_Mode = eMode.LimitBreak;
		}

		public void SetEvolutionMode()
		{
			m_Mode = eMode.Evolution;
		}

		public void SetUpgradeMode()
		{
			m_Mode = eMode.Upgrade;
		}

		public void SetViewMode()
		{
			m_Mode = eMode.View;
		}

		public override void Setup()
		{
			base.Setup();
			// The selection is reset on each Setup, so an owner reads None and -1 unless a
			// character was clicked.
			SelectButton = eButton.None;
			SelectCharaMngID = -1;
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			List<string> texts = new List<string>();
			foreach (UserCharacterData chara in gameSystem.UserDataMng.UserCharaDatas)
			{
				CharacterListDB_Param param = gameSystem.DbMng.CharaListDB.GetParam(chara.Param.CharaID);
				// For example, "Name Lv.10/40". Party edit mode might extend it to "Name Lv.10/40
				// コスト5 (選択中)". View mode adds no suffix.
				string text = param.m_Name + " Lv." + chara.Param.Lv + "/" + chara.Param.MaxLv;
				switch (m_Mode)
				{
					case eMode.PartyEdit:
						text += " コスト" + param.m_Cost;
						if (m_Party.GetMemberAt(m_MemberIndex) == chara.MngID)
						{
							text += " (選択中)";
						}
						break;
					case eMode.LimitBreak:
						text += " 限界突破" + chara.Param.LimitBreak;
						break;
					case eMode.Evolution:
						text += " ★" + param.m_Rare;
						break;
					case eMode.Upgrade:
						text += " 経験値" + chara.Param.Exp;
						break;
				}
				texts.Add(text);
			}
			SetListTexts(m_Content, texts);
		}

		public void OnClickChara(int index)
		{
			UserCharacterData chara = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserCharaDatas[index];
			if (m_Mode == eMode.View)
			{
				// View mode leaves the selection untouched and does not play out, so the list
				// stays open behind the detail.
				SingletonMonoBehaviour<CharaDetailPlayer>.Inst.Open(new EquipWeaponCharacterDataController(eCharacterDataControllerType.UnmanagedUserCharacterData, new UserCharacterDataWrapperBase(eCharacterDataType.UserCharacterData, chara)));
				return;
			}
			SelectButton = eButton.SELECT;
			SelectCharaMngID = chara.MngID;
			PlayOut();
		}
	}
}
