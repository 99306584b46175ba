/*
 * Declares the shapes exchanged with the game server. These are the result codes that responses
 * report, and plain data classes for the player, characters, skills, friends, support characters,
 * town facilities, field party members and gachas. QuestManager compares response results with
 * SUCCESS.
 */
namespace WWWTypes {
	// サーバーの処理結果コード. 値はサーバーと共通 (メッセージのエラーコードと同じ).
	public enum ResultCode {
		/// <summary>
		/// ERROR is the only negative code and SUCCESS the only zero. QuestManager shows an error
		/// window for any result other than SUCCESS.
		/// </summary>
		ERROR = -1,
		SUCCESS = 0,
		OUTDATED = 1,
		APPLYING = 2,
		ACCESS_LIMITATION = 3,
		TERMS_UPDATED = 4,
		MAINTENANCE = 5,
		UNAVAILABLE = 6,
		OUTDATED_AB_VERSION = 7,
		/// <summary>
		/// Codes are grouped by hundreds: 1xx request faults, 2xx player state, 3xx limits and
		/// already-owned, 4xx shortages, 5xx periods and quest limits, 6xx friends, 7xx missions,
		/// 8xx connection, 9xx store and promotion, and 999 unknown.
		/// </summary>
		INVALID_REQUEST_HASH = 101,
		INVALID_PARAMETERS = 102,
		INSUFFICIENT_PARAMETERS = 103,
		INVALID_JSON_SCHEMA = 104,
		DB_ERROR = 105,
		NG_WORD = 106,
		PLAYER_ALREADY_EXISTS = 201,
		PLAYER_NOT_FOUND = 202,
		PLAYER_SESSION_EXPIRED = 203,
		PLAYER_SUSPENDED = 204,
		PLAYER_STOPPED = 205,
		PLAYER_DELETED = 206,
		INVALID_MOVE_PARAMETERS = 207,
		INVALID_LINK_PARAMETERS = 208,
		WEAPON_UPGRADE_LIMIT = 301,
		CHARACTER_UPGRADE_LIMIT = 302,
		FACILITY_EXT_LIMIT = 303,
		SUPPORT_CHAR_LIMIT = 304,
		SUPPORT_LIMIT = 305,
		ROOM_OBJECT_EXT_LIMIT = 306,
		WEAPON_EXT_LIMIT = 307,
		WEAPON_LIMIT = 308,
		FACILITY_LIMIT = 309,
		ROOM_OBJECT_LIMIT = 310,
		CHARACTER_LIMIT = 311,
		ITEM_LIMIT = 312,
		TOWN_LIMIT = 313,
		ROOM_LIMIT = 314,
		LIMIT_BREAK_LIMIT = 315,
		GACHA_DRAW_LIMIT = 316,
		FRIEND_LIMIT = 317,
		FAVORITE_ITEM = 318,
		FAVORITE_WEAPON = 319,
		FAVORITE_CHARACTER = 320,
		GACHA_STEP_DRAW_LIMIT = 321,
		ALREADY_OWN_CHARACTER = 322,
		ALREADY_LOAD_WEAPON = 323,
		ALREADY_OWN_ORB = 324,
		GOLD_IS_SHORT = 401,
		ITEM_IS_SHORT = 402,
		UNLIMITED_GEM_IS_SHORT = 403,
		LIMITED_GEM_IS_SHORT = 404,
		GEM_IS_SHORT = 405,
		KIRARA_IS_SHORT = 406,
		STAMINA_IS_SHORT = 407,
		COST_IS_SHORT = 408,
		QUEST_OUT_OF_PERIOD = 501,
		GACHA_OUT_OF_PERIOD = 502,
		TRADE_OUT_OF_PERIOD = 503,
		BUY_OUT_OF_PERIOD = 504,
		QUEST_RETRY_LIMIT = 505,
		QUEST_ORDER_LIMIT = 506,
		BARGAIN_OUT_OF_PERIOD = 507,
		NOT_YET_FRIEND = 601,
		ALREADY_FRIEND = 602,
		ALREADY_COMPLETE_MISSION = 701,
		CURL_CONNECTION_TIMEOUT = 801,
		CURL_CONNETION_ERROR = 802,
		APP_STORE_ERROR = 901,
		GOOGLE_PLAY_ERROR = 902,
		APP_STORE_INVALID_RECEIPT = 903,
		GOOGLE_PLAY_INVALID_STATUS = 904,
		STORE_ITEM_NOT_FOUND = 905,
		STORE_ALREADY_PURCHASED = 906,
		PURCHASE_GEM_OVERFLOW = 907,
		PROMOTION_CODE_NOT_FOUND = 951,
		PROMOTION_CODE_ALREADY_USED = 952,
		PROMOTION_CODE_OF_SAME_CAMPAIGN = 953,
		PROMOTION_CAMPAIGN_NOT_OPEN = 954,
		PROMOTION_CAMPAIGN_ALREADY_OPEN = 955,
		UNKNOWN_ERROR = 999,
	}

	public class Player {
		public long id;
		public string name;
		public string myCode;
		public string comment;
		public int level;
		public long exp;
		public long gold;
		public long unlimitedGem;
		public long limitedGem;
		public int stamina;
		public int staminaMax;
		public int partyCost;
		public int roomObjectLimit;
	}
	public class PlayerCharacter {
		public long managedCharacterId;
		public int characterId;
		public int level;
		public long exp;
		/// <summary>
		/// An upgrade at levelLimit is refused with CHARACTER_UPGRADE_LIMIT. Below it, levels rise
		/// with exp up to the cap, and exp stops at the cap's starting total.
		/// </summary>
		public int levelLimit;
		public int levelBreak;
		public PlayerSkill uniqueSkill;
		public PlayerSkill[] classSkills;
	}
	public class PlayerSkill {
		public int skillId;
		public int level;
		public int maxLevel;
	}
	public class Friend {
		public long playerId;
		public string name;
		public int level;
		public string comment;
		public int state;
		public string supportName;
		public int supportLimit;
		public SupportCharacter[] supportCharacters;
	}
	// フレンドが貸しているサポートキャラ (UserSupportData). weaponId -1: 無し.
	public class SupportCharacter {
		public long managedCharacterId;
		public int characterId;
		public int level;
		public int levelLimit;
		public int levelBreak;
		public int uniqueSkillLevel;
		public int[] classSkillLevels;
		public int weaponId;
		public int weaponLevel;
		public int weaponSkillLevel;
		public int namedLevel;
	}
	public class PlayerTownFacility {
		public long managedTownFacilityId;
		public int facilityId;
		public int level;
		public long actionTime;
	}
	public class PlayerFieldPartyMember {
		public long managedCharacterId;
		public int characterId;
		public int roomId;
	}
	// 以下は他のDTOから参照される型.
	public class GachaOneStep {
		public int limitedGem;		// -1: 無し.
		public int unlimitedGem;	// -1: 無し.
	}
	// 通常ガチャ. 料金 -1 はそのプレイが無い. type: eGachaType.
	public class Gacha {
		public int id;
		public string name;
		public int type;
		public System.DateTime startAt;
		public System.DateTime endAt;
		/// <summary>
		/// For type 1 with wonReset 0, a draw is refused with GACHA_DRAW_LIMIT when plays plus the
		/// draw's count exceed wonLimit. Plays counts each 10-draw as 10. For example, wonLimit 30
		/// with two 10-draws and five singles is 25 plays: another 10-draw (35) is refused, while a
		/// single (26) is allowed.
		/// </summary>
		public int wonLimit;
		public int wonReset;
		public int gem1;
		public int gem10;
		/// <summary>
		/// A first10 other than -1 is charged instead of gem10 while the list's gem10Total is still
		/// 0.
		/// </summary>
		public int first10;
		public int unlimitedGem1;
		public int itemId;
		public int itemAmount;
	}
	// ガチャとプレイヤーのプレイ回数.
	public class GachaList {
		public Gacha gacha;
		public int gem1Total;
		public int gem10Total;
		public int unlimitedGem1Total;
		/// <summary>
		/// This count is 0 or 1. A free single is refused while it is above 0, and it goes back to
		/// 0 on a new UTC day.
		/// </summary>
		public int unlimitedGem1Daily;
		public int item1Total;
	}
	public class EventQuest {
	}
	public class Quest {
	}
}
