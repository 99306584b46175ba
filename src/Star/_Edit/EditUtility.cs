/*
 * Static helpers for party and character editing that read the GameSystem singleton's user data
 * and master databases. The cost helpers add up character and weapon costs from CharaListDB and
 * WeaponListDB. The party helpers index the user party lists and clear slots by writing -1. The
 * weapon filter keeps the user weapons whose master class matches. None of these helpers checks a
 * party index, so the caller must pass a valid position in the matching list.
 */
using System;
using System.Collections.Generic;

namespace Star
{
	public static class EditUtility
	{
		private const int SKILL_MAX_LV_DEFAULT = 5;	// 限界突破していないキャラのスキルレベル上限.

		// キャラクターのレベルと経験値.
		public class OutputCharaParam
		{
			public int Lv;
			public long NowExp;		// 今のレベルでの経験値.
			public long NextMaxExp;	// 次のレベルまでの経験値.
		}

		// 強化/限界突破/進化のシミュレーション.
		public class CharacterEditSimulateParam
		{
			public UserCharacterData nowUserCharaData;
		}

		public class SimulateEvolutionParam : CharacterEditSimulateParam
		{
			public int afterCharaId;
			public int afterMaxLv;
			public int afterLimitBreak;
		}

		/// <summary>
		/// パーティのメンバーのコストの合計.
		/// </summary>
		public static int CalcPartyTotalCostAt(int partyIndex)
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			UserBattlePartyData party = gameSystem.UserDataMng.UserBattlePartyDatas[partyIndex];
			int cost = 0;
			// A slot whose GetUserCharaData result is null adds nothing. For example, slots
			// costing 5 and 7 plus one such slot give a total of 12.
			for (int i = 0; i < party.GetSlotNum(); i++)
			{
				UserCharacterData chara = gameSystem.UserDataMng.GetUserCharaData(party.GetMemberAt(i));
				if (chara != null)
				{
					cost += gameSystem.DbMng.CharaListDB.GetParam(chara.Param.CharaID).m_Cost;
				}
			}
			return cost;
		}

		/// <summary>
		/// サポートキャラのコスト. isAddWeaponCost なら装備中の武器の分を足す.
		/// </summary>
		public static int CalcCharaCostFromUserSupportData(UserSupportData supportData, bool isAddWeaponCost)
		{
			DatabaseManager dbMng = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			int cost = dbMng.CharaListDB.GetParam(supportData.CharaID).m_Cost;
			// A negative WeaponID means no weapon is equipped, so only the character cost is
			// counted.
			if (isAddWeaponCost && supportData.WeaponID >= 0)
			{
				cost += dbMng.WeaponListDB.GetParam(supportData.WeaponID).m_Cost;
			}
			return cost;
		}

		/// <summary>
		/// スキルレベルの上限. 限界突破1回ごとに1上がり、経験値テーブルの最大レベルまで.
		/// </summary>
		public static int GetSkillMaxLv(int charaID, int limitBreak)
		{
			DatabaseManager dbMng = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			// For example, limitBreak 2 gives 5 + 2 = 7, capped by the table maximum, so a table
			// topping out at 6 gives 6. A table with no rows gives a maximum of 0, so the result
			// is 0.
			return Math.Min(SKILL_MAX_LV_DEFAULT + limitBreak, dbMng.SkillExpDB.GetMaxLv(dbMng.CharaListDB.GetParam(charaID).m_CharaSkillExpTableID));
		}

		/// <summary>
		/// ステータスに補正(%)を掛けた値.
		/// </summary>
		public static int CalcParamCorrect(int param, float correct)
		{
			// For example, param 200 with correct 10 gives 200 × 1.1 = 220. The cast truncates
			// toward zero, so 15 with 10 gives 16.5, which becomes 16. A negative correct lowers
			// the value.
			return (int)(param * (1f + correct / 100f));
		}

		public static UserBattlePartyData GetBattlePartyUserBattlePartyData(int partyIndex)
		{
			return SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserBattlePartyDatas[partyIndex];
		}

		public static UserSupportPartyData GetSupportPartyUserSupportPartyData(int partyIndex)
		{
			return SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserSupportPartyDatas[partyIndex];
		}

		public static bool IsEmptySupportParty(int partyIndex)
		{
			// -1 marks an empty slot. The result is true when every slot is -1, and also true for
			// an empty array.
			return Array.TrueForAll(GetSupportPartyUserSupportPartyData(partyIndex).CharaMngIDs, (long mngID) => mngID == -1);
		}

		/// <summary>
		/// サポートパーティのスロットを空ける(キャラと武器).
		/// </summary>
		public static void RemoveSupportPartyMember(int partyIndex, int memberIndex)
		{
			UserSupportPartyData party = GetSupportPartyUserSupportPartyData(partyIndex);
			// The character and the weapon are both cleared, so no weapon stays attached to an
			// empty slot.
			party.SetMemberAt(memberIndex, -1);
			party.WeaponMngIDs[memberIndex] = -1;
		}

		/// <summary>
		/// バトルパーティのスロットを空ける(キャラと武器).
		/// </summary>
		public static void RemoveBattlePartyMember(int partyIndex, int memberIndex)
		{
			UserBattlePartyData party = GetBattlePartyUserBattlePartyData(partyIndex);
			party.SetMemberAt(memberIndex, -1);
			party.WeaponMngIDs[memberIndex] = -1;
		}

		/// <summary>
		/// プレイヤーの武器のうち、そのクラスが装備できるもの.
		/// </summary>
		public static List<UserWeaponData> GetUserWeaponDataRefineClassFromUserData(eClassType classType)
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			// FindAll returns a new list that keeps the order of UserWeaponDatas.
			return gameSystem.UserDataMng.UserWeaponDatas.FindAll((UserWeaponData data) => gameSystem.DbMng.WeaponListDB.GetParam(data.WeaponID).m_ClassType == (int)classType);
		}
	}
}
