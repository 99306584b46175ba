/*
 * Request and response types for the player endpoints, with one builder and one parser for each.
 * The endpoints cover sign-up, login, fetching the full player state, setting party and supports,
 * character limit break, upgrade and evolution, setting the master orb, the tutorial, the quest
 * log and the login bonus. Each builder turns its request into JSON with JsonUtility and pairs it
 * with a fixed path and the callback in a MeigewwwParam. Each parser hands the finished
 * MeigewwwParam to ResponseCommon.Parse. Field names must match the JSON keys exactly, because
 * JsonUtility maps public fields by name.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class PlayerRequestTypes
	{
		public class Signup
		{
			/// <summary>
			/// Sign-up sends only a name; its reply returns a uuid and the player ID.
			/// </summary>
			public string name;
		}

		public class Login
		{
			/// <summary>
			/// Login sends the uuid, and Signup's reply has a field of the same name. The reply
			/// carries the session ID.
			/// </summary>
			public string uuid;
		}

		public class Getall
		{
		}

		public class Battlepartysetall
		{
			/// <summary>
			/// The whole member array goes in one body; there is no per-member call here.
			/// </summary>
			public WWWTypes.PlayerBattlePartyMember[] battlePartyMembers;
		}

		public class Supportsetall
		{
			/// <summary>
			/// Supports are likewise sent as one whole array.
			/// </summary>
			public WWWTypes.PlayerSupport[] managedSupports;
		}

		public class Characterlimitbreak
		{
			/// <summary>
			/// The character ID is long here and in the other character requests, wider than the
			/// int recipe and item fields.
			/// </summary>
			public long managedCharacterId;
			public int recipeId;
			public int itemIndex;
		}

		// itemIds の素材を amounts 個ずつ使う.
		public class Characterupgrade
		{
			public long managedCharacterId;
			public int[] itemIds;
			/// <summary>
			/// itemIds and amounts are parallel arrays: amounts[i] is the count for itemIds[i], so
			/// both must be the same length.
			/// </summary>
			public int[] amounts;
		}

		public class Characterevolution
		{
			public long managedCharacterId;
			public int recipeId;
		}

		public class Masterorbset
		{
			/// <summary>
			/// Only one master orb ID is sent per call.
			/// </summary>
			public long managedMasterOrbId;
		}

		public class Tutorialfinish
		{
		}

		public class Tutorialquest
		{
		}

		// state: バトルの結果(BattleResult.eStatus, ADVだけのクエストは None). dropItems: ドロップしたアイテム.
		public class Questlogset
		{
			public int state;
			public WWWTypes.PlayerItemSummary[] dropItems;
		}

		public class Loginbonus
		{
		}
	}

	public static class PlayerResponseTypes
	{
		public class Signup : CommonResponse
		{
			public string uuid;
			public long playerId;
		}

		public class Login : CommonResponse
		{
			/// <summary>
			/// The session ID comes only from login; sign-up's reply has none.
			/// </summary>
			public string sessionId;
			public long playerId;
		}

		public class Getall : CommonResponse
		{
			public WWWTypes.Player player;
			public WWWTypes.PlayerCharacter[] managedCharacters;
			public WWWTypes.PlayerBattleParty[] managedBattleParties;
			public WWWTypes.PlayerItemSummary[] itemSummary;
			public WWWTypes.PlayerMasterOrb[] managedMasterOrbs;
			public string questSaveResponse;	// 中断したバトル (無ければ null).
			public int tutorialStep;			// eTutorialSeq
			/// <summary>
			/// Cleared quests and seen ADV entries come as plain int ID arrays.
			/// </summary>
			public int[] clearedQuestIds;
			public int[] occurredAdvIds;
			public WWWTypes.PlayerSupport[] managedSupports;
			public WWWTypes.PlayerWeapon[] managedWeapons;
			public WWWTypes.PlayerNamedType[] managedNamedTypes;
			public WWWTypes.PlayerTown[] playerTowns;
			public WWWTypes.PlayerTownFacility[] playerTownFacilities;
			public WWWTypes.PlayerRoomObject[] playerRoomObjects;
			public WWWTypes.PlayerRoom[] playerRooms;
			/// <summary>
			/// Town, room and field party data arrive in the same reply as battle data, so one
			/// Getall call supplies all of these arrays.
			/// </summary>
			public WWWTypes.PlayerFieldPartyMember[] playerFieldPartyMembers;
		}

		public class Battlepartysetall : CommonResponse
		{
		}

		public class Supportsetall : CommonResponse
		{
		}

		public class Characterlimitbreak : CommonResponse
		{
			/// <summary>
			/// Limit break, upgrade and evolution replies each return the updated character along
			/// with the item summary and gold.
			/// </summary>
			public WWWTypes.PlayerCharacter managedCharacter;
			public WWWTypes.PlayerItemSummary[] itemSummary;
			public long gold;
		}

		// successType: 強化の成功の種類 (0:通常).
		public class Characterupgrade : CommonResponse
		{
			public WWWTypes.PlayerCharacter managedCharacter;
			public WWWTypes.PlayerItemSummary[] itemSummary;
			public long gold;
			public int successType;
		}

		public class Characterevolution : CommonResponse
		{
			public WWWTypes.PlayerCharacter managedCharacter;
			public WWWTypes.PlayerItemSummary[] itemSummary;
			public long gold;
		}

		public class Masterorbset : CommonResponse
		{
		}

		public class Tutorialfinish : CommonResponse
		{
		}

		public class Tutorialquest : CommonResponse
		{
			public string questSaveResponse;	// チュートリアルのクエストのバトル (BattleUtility.BSDToSaveResponse).
		}

		// questId: クリアしたクエスト. gold: 報酬を足した所持ゴールド. itemSummary: ドロップを足したアイテム.
		public class Questlogset : CommonResponse
		{
			public int questId;
			public long gold;
			public WWWTypes.PlayerItemSummary[] itemSummary;
		}

		// bonuses: その日初めてなら各ボーナス(type 0:通常 1:イベント)、2回目からは空. totalLoginBonusItems: 累計ログイン日数 loginDays の報酬(なければ null).
		public class Loginbonus : CommonResponse
		{
			public WWWTypes.Bonus[] bonuses;
			public int loginDays;
			public WWWTypes.BonusItem[] totalLoginBonusItems;
		}
	}

	public static class PlayerRequest
	{
		public static MeigewwwParam Signup(PlayerRequestTypes.Signup param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("player/signup", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Login(PlayerRequestTypes.Login param, MeigewwwParam.Callback callback)
		{
			// Login and sign-up are flat paths under player/.
			return new MeigewwwParam("player/login", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Tutorialfinish(PlayerRequestTypes.Tutorialfinish param, MeigewwwParam.Callback callback)
		{
			// The tutorial endpoints use a nested path, player/tutorial/...; their requests have
			// no fields.
			return new MeigewwwParam("player/tutorial/finish", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Tutorialquest(PlayerRequestTypes.Tutorialquest param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("player/tutorial/quest", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Questlogset(PlayerRequestTypes.Questlogset param, MeigewwwParam.Callback callback)
		{
			// Posts the battle result and drops. The reply names the cleared quest and returns the
			// updated gold and items.
			return new MeigewwwParam("player/quest_log/set", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Getall(PlayerRequestTypes.Getall param, MeigewwwParam.Callback callback)
		{
			// Getall sends an empty body and returns the full state listed in
			// PlayerResponseTypes.Getall.
			return new MeigewwwParam("player/getall", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Battlepartysetall(PlayerRequestTypes.Battlepartysetall param, MeigewwwParam.Callback callback)
		{
			// Party and support setting replies carry only the common fields.
			return new MeigewwwParam("player/battlepartysetall", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Supportsetall(PlayerRequestTypes.Supportsetall param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("player/supportsetall", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Characterlimitbreak(PlayerRequestTypes.Characterlimitbreak param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("player/characterlimitbreak", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Characterupgrade(PlayerRequestTypes.Characterupgrade param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("player/characterupgrade", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Characterevolution(PlayerRequestTypes.Characterevolution param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("player/characterevolution", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Masterorbset(PlayerRequestTypes.Masterorbset param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("player/masterorbset", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Loginbonus(PlayerRequestTypes.Loginbonus param, MeigewwwParam.Callback callback)
		{
			// The login bonus request has no fields; what the reply holds is described on
			// PlayerResponseTypes.Loginbonus.
			return new MeigewwwParam("player/loginbonus", JsonUtility.ToJson(param), callback);
		}
	}

	public static class PlayerResponse
	{
		/// <summary>
		/// Every parser below passes its dialog type and close action to ResponseCommon.Parse
		/// unchanged; they differ only in the type argument.
		/// </summary>
		public static PlayerResponseTypes.Signup Signup(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Signup>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Login Login(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Login>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Tutorialfinish Tutorialfinish(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Tutorialfinish>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Tutorialquest Tutorialquest(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Tutorialquest>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Questlogset Questlogset(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Questlogset>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Getall Getall(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			// Getall's questSaveResponse arrives as a string and is not decoded here.
			return ResponseCommon.Parse<PlayerResponseTypes.Getall>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Battlepartysetall Battlepartysetall(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Battlepartysetall>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Supportsetall Supportsetall(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Supportsetall>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Characterlimitbreak Characterlimitbreak(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Characterlimitbreak>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Characterupgrade Characterupgrade(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			// The Characterupgrade reply also carries successType, which the limit break and
			// evolution replies lack.
			return ResponseCommon.Parse<PlayerResponseTypes.Characterupgrade>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Characterevolution Characterevolution(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Characterevolution>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Masterorbset Masterorbset(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<PlayerResponseTypes.Masterorbset>(wwwParam, dialogType, onClose);
		}

		public static PlayerResponseTypes.Loginbonus Loginbonus(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			// bonuses may be empty and totalLoginBonusItems null, as described on the type, so
			// callers must handle both.
			return ResponseCommon.Parse<PlayerResponseTypes.Loginbonus>(wwwParam, dialogType, onClose);
		}
	}
}
