/*
 * Shared helpers for server-facing code: error dialogs shown in the common message window, a
 * routine that returns to the title, and a set of wwwToUserData overloads that copy server
 * response records into the client's user-data objects. Most list overloads clear the destination
 * and rebuild it in source order, so the list ends up matching the response. The item-summary
 * overload instead merges amounts into the existing list. The title dialog closes into
 * ReturnTitle, which resets the global UI and the network queue before the scene changes.
 */
using System;
using System.Collections.Generic;
using Galvitia;
using Star.UI;

namespace Star
{
	public static class APIUtility
	{
		/// <summary>
		/// エラーをOKボタンだけのウィンドウで表示.
		/// </summary>
		public static void ShowErrorWindowOk(string message, Action onClose = null)
		{
			// onClose.Call accepts a null callback, so with the default the only effect of closing
			// is that the window closes. The button answer is ignored.
			SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK, "エラー", message, null, (int answer) => onClose.Call());
		}

		/// <summary>
		/// エラーを表示し、閉じたらタイトルへ戻る.
		/// </summary>
		public static void ShowErrorWindowTitle(string title, string message)
		{
			// A null title falls back to the same heading that ShowErrorWindowOk uses, and closing
			// the window always transits to the title scene.
			SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK, title ?? "エラー", message, null, (int answer) => ReturnTitle(true));
		}

		/// <summary>
		/// タイトルへ戻る. 通信とグローバルUIを閉じ、isTransit ならタイトルシーンへ遷移.
		/// </summary>
		public static void ReturnTitle(bool isTransit)
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			gameSystem.GlobalUI.Close();
			gameSystem.GlobalUI.ResetSelectedShortCut();
			// This runs even when isTransit is false, so callers that change scene themselves
			// still get the UI and queue reset.
			NetworkQueueManager.Clear();
			if (isTransit)
			{
				SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.Title);
			}
		}

		public static void wwwToUserData(WWWTypes.Player src, UserData dest)
		{
			dest.ID = src.id;
			dest.Name = src.name;
			dest.MyCode = src.myCode;
			dest.Comment = src.comment;
			dest.Lv = src.level;
			dest.Exp = src.exp;
			dest.Gold = src.gold;
			dest.UnlimitedGem = src.unlimitedGem;
			dest.LimitedGem = src.limitedGem;
			dest.Stamina = src.stamina;
			dest.StaminaMax = src.staminaMax;
			dest.PartyCost = src.partyCost;
			dest.RoomObjectLimit = src.roomObjectLimit;
		}

		public static void wwwToUserData(WWWTypes.PlayerCharacter[] src, List<UserCharacterData> dest)
		{
			dest.Clear();
			for (int i = 0; i < src.Length; i++)
			{
				UserCharacterData data = new UserCharacterData();
				wwwToUserData(src[i], data);
				dest.Add(data);
			}
		}

		public static void wwwToUserData(WWWTypes.PlayerCharacter src, UserCharacterData dest)
		{
			// A new CharacterParam is built and assigned, which replaces the destination's
			// previous Param instead of modifying it.
			CharacterParam param = new CharacterParam();
			param.CharaID = src.characterId;
			param.Lv = src.level;
			param.MaxLv = src.levelLimit;
			param.Exp = src.exp;
			param.LimitBreak = src.levelBreak;
			param.UniqueSkillLearnData = wwwToSkillLearnData(src.uniqueSkill);
			param.ClassSkillLearnDatas = new List<SkillLearnData>();
			// Class skills keep the server's order, so element i of the result comes from
			// classSkills[i].
			for (int i = 0; i < src.classSkills.Length; i++)
			{
				param.ClassSkillLearnDatas.Add(wwwToSkillLearnData(src.classSkills[i]));
			}
			dest.MngID = src.managedCharacterId;
			dest.Param = param;
		}

		public static void wwwToUserData(WWWTypes.SupportCharacter[] src, List<UserSupportData> dest)
		{
			dest.Clear();
			for (int i = 0; i < src.Length; i++)
			{
				dest.Add(new UserSupportData {
					MngID = src[i].managedCharacterId, CharaID = src[i].characterId, Lv = src[i].level, MaxLv = src[i].levelLimit,
					LimitBreak = src[i].levelBreak, UniqueSkillLv = src[i].uniqueSkillLevel, ClassSkillLvs = src[i].classSkillLevels,
					WeaponID = src[i].weaponId, WeaponLv = src[i].weaponLevel, WeaponSkillLv = src[i].weaponSkillLevel, FriendShip = src[i].namedLevel,
				});
			}
		}

		private static SkillLearnData wwwToSkillLearnData(WWWTypes.PlayerSkill src)
		{
			return new SkillLearnData { SkillID = src.skillId, SkillLv = src.level, SkillMaxLv = src.maxLevel };
		}

		/// <summary>
		/// 受け取ったアイテムの数で置き換える. 無かったアイテムは追加し、0個になったアイテムは除く.
		/// </summary>
		public static void wwwToUserData(WWWTypes.PlayerItemSummary[] src, List<UserItemData> dest)
		{
			// For each incoming record, an amount of zero or less deletes the item, an existing
			// item gets the new count, and otherwise a new entry is appended. Items missing from
			// src are left untouched, so a caller that wants a full replacement clears dest first.
			for (int i = 0; i < src.Length; i++)
			{
				int itemID = src[i].id;
				// Example: dest holds item 5 with a count of 3. The record {id 5, amount 0}
				// removes it, {id 5, amount 7} sets it to 7, and {id 9, amount 2} appends item 9.
				// A record with zero or less for an item not in dest adds nothing.
				UserItemData data = dest.Find((UserItemData d) => d.ItemID == itemID);
				if (src[i].amount <= 0)
				{
					dest.Remove(data);
				}
				else if (data != null)
				{
					data.ItemNum = src[i].amount;
				}
				else
				{
					dest.Add(new UserItemData { ItemID = itemID, ItemNum = src[i].amount });
				}
			}
		}

		public static void wwwToUserData(WWWTypes.PlayerBattleParty[] src, List<UserBattlePartyData> dest)
		{
			dest.Clear();
			for (int i = 0; i < src.Length; i++)
			{
				dest.Add(new UserBattlePartyData { MngID = src[i].managedBattlePartyId, PartyName = src[i].name, CharaMngIDs = src[i].managedCharacterIds, WeaponMngIDs = src[i].managedWeaponIds });
			}
		}

		public static void wwwToUserData(WWWTypes.PlayerMasterOrb[] src, List<UserMasterOrbData> dest)
		{
			dest.Clear();
			for (int i = 0; i < src.Length; i++)
			{
				// Any non-zero equipment value counts as equipped.
				dest.Add(new UserMasterOrbData { MngID = src[i].managedMasterOrbId, OrbID = src[i].masterOrbId, Lv = src[i].level, IsEquip = src[i].equipment != 0 });
			}
		}

		public static void wwwToUserData(WWWTypes.PlayerSupport[] src, List<UserSupportPartyData> dest)
		{
			dest.Clear();
			for (int i = 0; i < src.Length; i++)
			{
				dest.Add(new UserSupportPartyData { MngID = src[i].managedSupportId, PartyName = src[i].name, CharaMngIDs = src[i].managedCharacterIds, WeaponMngIDs = src[i].managedWeaponIds });
			}
		}

		public static void wwwToUserData(WWWTypes.PlayerWeapon[] src, List<UserWeaponData> dest)
		{
			dest.Clear();
			for (int i = 0; i < src.Length; i++)
			{
				dest.Add(new UserWeaponData { MngID = src[i].managedWeaponId, WeaponID = src[i].weaponId, Lv = src[i].level, SkillLv = src[i].skillLevel });
			}
		}

		public static void wwwToUserData(WWWTypes.PlayerNamedType[] src, List<UserNamedData> dest)
		{
			dest.Clear();
			for (int i = 0; i < src.Length; i++)
			{
				// The server's integer type is cast directly to eCharaNamedType.
				dest.Add(new UserNamedData { NamedType = (eCharaNamedType)src[i].namedType, FriendShip = src[i].level, FriendShipExp = src[i].exp });
			}
		}
	}
}
