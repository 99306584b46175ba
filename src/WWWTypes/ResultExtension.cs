/*
 * Turns server result codes into user-facing Japanese text and declares plain data classes for
 * player, gacha, quest, room and bonus records. ToMessageString is the entry point. It asks the
 * private getString for a stored message, then swaps each "<br>" marker for a newline, so the
 * table can keep markup-style breaks while callers get text ready to display. getString maps each
 * named ResultCode to a fixed string and falls back to a generic message with the numeric code for
 * any value it does not name. The WWWTypes classes hold only public fields and no behavior, and
 * nothing in this code reads or writes them.
 */
using System;

/// <summary>
/// Extension methods on ResultCode, callable as code.ToMessageString() wherever this global static
/// class is visible.
/// </summary>
public static class ResultExtension {
    /// <summary>
    /// The replacement runs on every path, including the fallback, so the caller never receives a
    /// "&lt;br&gt;" marker. Replace handles every occurrence, so a message with two markers would
    /// become three lines. For example, the OUTDATED entry has one marker and comes back as two
    /// lines.
    /// </summary>
    public static string ToMessageString( this WWWTypes.ResultCode e ) {
        return getString( e ).Replace( "<br>", "\n" );
    }

    public static string ToDebugString( this WWWTypes.ResultCode e ) {
        return string.Empty;
    }

    /// <summary>
    /// A pure lookup with no state. Each case returns a literal. The trailing return covers any
    /// value the switch does not name, such as an integer cast to ResultCode that matches no listed
    /// member. Messages that end in a bracketed code keep that code inside the text, so it reaches
    /// the user on the line after the break.
    /// </summary>
    static string getString( WWWTypes.ResultCode e ) {
        switch( e ) {
        // ERROR and UNKNOWN_ERROR open with the same sentence but differ on the second line. ERROR
        // adds a second sentence, while UNKNOWN_ERROR adds a bracketed code, so the two can still
        // be told apart on screen.
        case WWWTypes.ResultCode.ERROR:
            return "通信エラーが発生しました。<br>通信状況をご確認ください。";
        case WWWTypes.ResultCode.SUCCESS:
            return "成功";
        case WWWTypes.ResultCode.OUTDATED:
            return "最新のバージョンがあります。<br>アプリを更新してください。";
        case WWWTypes.ResultCode.APPLYING:
            return "申請中アプリバージョン";
        case WWWTypes.ResultCode.ACCESS_LIMITATION:
            return "お使いの通信環境ではご利用頂けません。<br>[エラーコード：3]";
        case WWWTypes.ResultCode.TERMS_UPDATED:
            return "利用規約が更新されています。<br>再度確認してください。";
        case WWWTypes.ResultCode.MAINTENANCE:
            return "現在メンテナンス中です。<br>メンテナンス完了までお待ちください。";
        case WWWTypes.ResultCode.UNAVAILABLE:
            return "この機能は現在使用できません。";
        case WWWTypes.ResultCode.OUTDATED_AB_VERSION:
            return "データ更新が必要です。";
        // These entries, along with PLAYER_ALREADY_EXISTS and UNKNOWN_ERROR, share the generic
        // first sentence. They differ only in the bracketed code on the second line, which is the
        // only text that separates them for a user.
        case WWWTypes.ResultCode.INVALID_REQUEST_HASH:
            return "通信エラーが発生しました。<br>[エラーコード：101]";
        case WWWTypes.ResultCode.INVALID_PARAMETERS:
            return "通信エラーが発生しました。<br>[エラーコード：102]";
        case WWWTypes.ResultCode.INSUFFICIENT_PARAMETERS:
            return "通信エラーが発生しました。<br>[エラーコード：103]";
        case WWWTypes.ResultCode.INVALID_JSON_SCHEMA:
            return "通信エラーが発生しました。<br>[エラーコード：104]";
        case WWWTypes.ResultCode.DB_ERROR:
            return "通信エラーが発生しました。<br>[エラーコード：105]";
        case WWWTypes.ResultCode.NG_WORD:
            return "このテキストは使用できません。";
        case WWWTypes.ResultCode.PLAYER_ALREADY_EXISTS:
            return "通信エラーが発生しました。<br>[エラーコード：201]";
        case WWWTypes.ResultCode.PLAYER_NOT_FOUND:
            return "該当するユーザーが見つかりませんでした。<br>[エラーコード：202]";
        case WWWTypes.ResultCode.PLAYER_SESSION_EXPIRED:
            return "日付が更新されました。";
        case WWWTypes.ResultCode.PLAYER_SUSPENDED:
            return "休止中のユーザーです。";
        case WWWTypes.ResultCode.PLAYER_STOPPED:
            return "停止中のユーザーです。";
        case WWWTypes.ResultCode.PLAYER_DELETED:
            return "削除済のユーザーです。";
        case WWWTypes.ResultCode.INVALID_MOVE_PARAMETERS:
            return "引き継ぎIDまたはパスワードが間違っています。";
        case WWWTypes.ResultCode.INVALID_LINK_PARAMETERS:
            return "ご指定のアカウントで連携したユーザーが見つかりません。";
        case WWWTypes.ResultCode.WEAPON_UPGRADE_LIMIT:
            return "ぶきの強化上限です。";
        case WWWTypes.ResultCode.CHARACTER_UPGRADE_LIMIT:
            return "キャラクターの強化上限です。";
        case WWWTypes.ResultCode.FACILITY_EXT_LIMIT:
            return "タウン施設の所持枠の拡張上限に達しています。";
        case WWWTypes.ResultCode.SUPPORT_CHAR_LIMIT:
            return "サポートキャラクター数の上限に達しています。";
        case WWWTypes.ResultCode.SUPPORT_LIMIT:
            return "サポート編成数の上限に達しています。";
        case WWWTypes.ResultCode.ROOM_OBJECT_EXT_LIMIT:
            return "ルームオブジェクトの所持枠の拡張上限に達しています。";
        case WWWTypes.ResultCode.WEAPON_EXT_LIMIT:
            return "ぶきの所持枠の拡張上限に達しています。";
        case WWWTypes.ResultCode.WEAPON_LIMIT:
            return "ぶきの所持上限に達しています。";
        case WWWTypes.ResultCode.FACILITY_LIMIT:
            return "タウン施設の所持上限に達しています。";
        case WWWTypes.ResultCode.ROOM_OBJECT_LIMIT:
            return "ルームオブジェクトの所持上限に達しています。";
        case WWWTypes.ResultCode.CHARACTER_LIMIT:
            return "キャラクターの所持上限に達しています。";
        case WWWTypes.ResultCode.ITEM_LIMIT:
            return "アイテムの所持上限に達しています。";
        case WWWTypes.ResultCode.TOWN_LIMIT:
            return "タウンの所持上限に達しています。";
        case WWWTypes.ResultCode.ROOM_LIMIT:
            return "ルームの所持上限に達しています。";
        case WWWTypes.ResultCode.LIMIT_BREAK_LIMIT:
            return "限界突破の上限に達しています。";
        // GACHA_DRAW_LIMIT and QUEST_ORDER_LIMIT return identical text, so the message alone does
        // not reveal which of the two codes arrived.
        case WWWTypes.ResultCode.GACHA_DRAW_LIMIT:
            return "1日の上限に達しています。";
        case WWWTypes.ResultCode.FRIEND_LIMIT:
            return "フレンド数の上限です。";
        case WWWTypes.ResultCode.FAVORITE_ITEM:
            return "お気に入り登録されているアイテムです。";
        case WWWTypes.ResultCode.FAVORITE_WEAPON:
            return "お気に入り登録されているぶきです。";
        case WWWTypes.ResultCode.FAVORITE_CHARACTER:
            return "お気に入り登録されているキャラクターです。";
        case WWWTypes.ResultCode.GACHA_STEP_DRAW_LIMIT:
            return "召喚の上限に達しています。";
        case WWWTypes.ResultCode.ALREADY_OWN_CHARACTER:
            return "すでに所持しているキャラクターです。";
        case WWWTypes.ResultCode.ALREADY_LOAD_WEAPON:
            return "すでに装備しているぶきです。";
        case WWWTypes.ResultCode.ALREADY_OWN_ORB:
            return "すでに所持しているオーブです。";
        case WWWTypes.ResultCode.GOLD_IS_SHORT:
            return "コインが不足しています。";
        case WWWTypes.ResultCode.ITEM_IS_SHORT:
            return "所持アイテムが不足しています。";
        // LIMITED_GEM_IS_SHORT and GEM_IS_SHORT return identical text, while
        // UNLIMITED_GEM_IS_SHORT adds a qualifier. Code that needs to tell the first two apart
        // must branch on the enum, not on the string.
        case WWWTypes.ResultCode.UNLIMITED_GEM_IS_SHORT:
            return "有償の星彩石が不足しています。";
        case WWWTypes.ResultCode.LIMITED_GEM_IS_SHORT:
            return "星彩石が不足しています。";
        case WWWTypes.ResultCode.GEM_IS_SHORT:
            return "星彩石が不足しています。";
        case WWWTypes.ResultCode.KIRARA_IS_SHORT:
            return "きららポイントが不足しています。";
        case WWWTypes.ResultCode.STAMINA_IS_SHORT:
            return "スタミナが不足しています。";
        case WWWTypes.ResultCode.COST_IS_SHORT:
            return "コストが不足しています。";
        case WWWTypes.ResultCode.QUEST_OUT_OF_PERIOD:
            return "クエスト開催期間の範囲外です。";
        case WWWTypes.ResultCode.GACHA_OUT_OF_PERIOD:
            return "召喚期間の範囲外です。";
        case WWWTypes.ResultCode.TRADE_OUT_OF_PERIOD:
            return "アイテム交換期間の範囲外です。";
        case WWWTypes.ResultCode.BUY_OUT_OF_PERIOD:
            return "購入期間の範囲外です。";
        case WWWTypes.ResultCode.QUEST_RETRY_LIMIT:
            return "リトライ制限のあるクエストです。";
        case WWWTypes.ResultCode.QUEST_ORDER_LIMIT:
            return "1日の上限に達しています。";
        case WWWTypes.ResultCode.BARGAIN_OUT_OF_PERIOD:
            return "バーゲン期間外です。";
        case WWWTypes.ResultCode.NOT_YET_FRIEND:
            return "フレンドではありません。";
        case WWWTypes.ResultCode.ALREADY_FRIEND:
            return "すでにフレンドです。";
        case WWWTypes.ResultCode.ALREADY_COMPLETE_MISSION:
            return "すでに完了しています。";
        case WWWTypes.ResultCode.CURL_CONNECTION_TIMEOUT:
            return "cURL タイムアウト";
        case WWWTypes.ResultCode.CURL_CONNETION_ERROR:
            return "cURL 通信エラー";
        case WWWTypes.ResultCode.APP_STORE_ERROR:
            return "課金エラー (App Store)";
        case WWWTypes.ResultCode.GOOGLE_PLAY_ERROR:
            return "課金エラー (Google Play)";
        case WWWTypes.ResultCode.APP_STORE_INVALID_RECEIPT:
            return "レシートの検証に失敗しました。";
        case WWWTypes.ResultCode.GOOGLE_PLAY_INVALID_STATUS:
            return "購入の検証に失敗しました。";
        case WWWTypes.ResultCode.STORE_ITEM_NOT_FOUND:
            return "商品が存在しません。";
        case WWWTypes.ResultCode.STORE_ALREADY_PURCHASED:
            return "すでに購入済みの商品です。";
        case WWWTypes.ResultCode.PURCHASE_GEM_OVERFLOW:
            return "星彩石の購入上限です。";
        case WWWTypes.ResultCode.PROMOTION_CODE_NOT_FOUND:
            return "コードが存在しません。";
        case WWWTypes.ResultCode.PROMOTION_CODE_ALREADY_USED:
            return "コードは使用済みです。";
        // Here the marker sits in the middle of a sentence, so after ToMessageString replaces it,
        // that one sentence wraps onto two lines.
        case WWWTypes.ResultCode.PROMOTION_CODE_OF_SAME_CAMPAIGN:
            return "同じキャンペーンのコードは<br>これ以上使用できません。";
        case WWWTypes.ResultCode.PROMOTION_CAMPAIGN_NOT_OPEN:
            return "キャンペーン期間外です。";
        case WWWTypes.ResultCode.PROMOTION_CAMPAIGN_ALREADY_OPEN:
            return "テスト用コードです。";
        case WWWTypes.ResultCode.UNKNOWN_ERROR:
            return "通信エラーが発生しました。<br>[エラーコード：999]";
        }

        // Fallback for values the switch does not name: the generic sentence, a marker, then the
        // raw integer value. For example, if 500 were passed and not named above, ToMessageString
        // would return the generic sentence, a newline and "500".
        return "通信エラーが発生しました。<br>" + ( (int)e ).ToString();
    }
}

namespace WWWTypes {
	/// <summary>
	/// Holds one bonus definition with its per-day entries in bonusDays. This array and every other
	/// array field in these classes stays null until assigned, because none has an initializer.
	/// </summary>
	public class Bonus {
		public int bonusId;
		public int type;
		public int dayIndex;
		public BonusDay[] bonusDays;
	}
	public class BonusDay {
		public int iconId;
		public BonusItem[] bonusItems;
	}
	public class BonusItem {
		public int type;
		public int objId;
		public int amount;
	}
	public class CharacterExp {
		public int level;
		public int exp;
	}
	public class DropPresent {
		public int itemNo;
		public long presentAt;
		public float magnification;
	}
	public class FriendshipExp {
		public int tableId;
		public int level;
		public int exp;
	}
	/// <summary>
	/// startAt and endAt are non-nullable DateTime, so an unassigned one reads as DateTime.MinValue
	/// rather than null.
	/// </summary>
	public class GachaStep {
		public int id;
		public string name;
		public string bannerId;
		public string webViewUrl;
		public DateTime startAt;
		public DateTime endAt;
		public int reset;
		public int steps;
		public GachaOneStep[] gachaSteps;
	}
	/// <summary>
	/// Despite its name, this holds a single GachaStep, not a collection, alongside three integer
	/// counters.
	/// </summary>
	public class GachaStepList {
		public GachaStep gachaStep;
		public int step;
		public int total;
		public int daily;
	}
	public class GachaResult {
		public int characterId;
		public int itemId;
		public int itemAmount;
	}
	public class Information {
		public int id;
		public string title;
		public string body;
		public string url;
		public string imgId;
		public int platform;
		public DateTime startAt;
		public DateTime endAt;
	}
	public class MasterOrb {
		public int id;
		public string name;
		public int classType;
		public int expTableId;
		public int levelLimit;
	}
	public class MasterOrbExp {
		public int tableId;
		public int level;
		public int exp;
	}
	public class MissionReward {
		public int RewardType;
		public int RewardNo;
		public int RewardNum;
	}
	/// <summary>
	/// PlayerBattleParty and PlayerBattlePartyMember declare the same four fields but are separate
	/// types. Neither can be assigned to the other without copying each field.
	/// </summary>
	public class PlayerBattleParty {
		public long managedBattlePartyId;
		public string name;
		/// <summary>
		/// The character and weapon id arrays are independent. Nothing in this type ties their
		/// lengths or positions together.
		/// </summary>
		public long[] managedCharacterIds;
		public long[] managedWeaponIds;
	}
	public class PlayerBattlePartyMember {
		public long managedBattlePartyId;
		public string name;
		public long[] managedCharacterIds;
		public long[] managedWeaponIds;
	}
	public class PlayerEventQuest {
		public EventQuest eventQuest;
		public int clearRank;
		public int orderTotal;
		public int orderDaily;
	}
	public class PlayerGachaLog {
		public long playerId;
		public int gachaId;
		public int drawType;
		public DateTime drawAt;
		public GachaResult[] gachaResults;
	}
	/// <summary>
	/// usedAt and soldAt are non-nullable DateTime, so an unset value reads as DateTime.MinValue
	/// rather than null.
	/// </summary>
	public class PlayerItem {
		public long managedItemId;
		public int state;
		public DateTime usedAt;
		public DateTime soldAt;
		public int itemId;
	}
	public class PlayerItemSummary {
		public int id;
		public int amount;
	}
	/// <summary>
	/// PlayerMasterOrb, PlayerNamedType and PlayerWeapon use long for exp, while MasterOrbExp,
	/// WeaponExp, SkillExp and the other exp table classes use int. An int converts to long
	/// implicitly, but going back needs an explicit cast that can lose value.
	/// </summary>
	public class PlayerMasterOrb {
		public long managedMasterOrbId;
		public int level;
		public long exp;
		public int equipment;
		public int masterOrbId;
	}
	public class PlayerNamedType
	{
		public long managedNamedTypeId;
		public int namedType;
		public int titleType;
		public int level;
		public long exp;
	}
	public class PlayerQuest {
		public Quest quest;
		public int clearRank;
	}
	public class PlayerRoom {
		public long managedRoomId;
		public int floorId;
		public int groupId;
		public PlayerRoomArrangement[] arrangeData;
		public int active;
	}
	/// <summary>
	/// managedRoomObjectId and roomObjectId match the two fields of PlayerRoomObject. This class
	/// adds roomNo, x, y and dir to them.
	/// </summary>
	public class PlayerRoomArrangement {
		public long managedRoomObjectId;
		public int roomObjectId;
		public int roomNo;
		public int x;
		public int y;
		public int dir;
	}
	public class PlayerRoomObject {
		public long managedRoomObjectId;
		public int roomObjectId;
	}
	public class PlayerSupport {
		public long managedSupportId;
		public string name;
		public int active;
		public long[] managedCharacterIds;
		public long[] managedWeaponIds;
	}
	/// <summary>
	/// gridData is kept as one string, and nothing here parses or checks its format.
	/// </summary>
	public class PlayerTown {
		public long managedTownId;
		public string gridData;
	}
	public class PlayerWeapon {
		public long managedWeaponId;
		public int level;
		public long exp;
		public int skillLevel;
		public long skillExp;
		public int weaponId;
	}
	public class QuestChapterArray {
		public int id;
		public int difficulty;
		public string name;
		public int[] questIds;
	}
	public class SkillExp {
		public int tableId;
		public int level;
		public int exp;
	}
	public class TownFacilitySetState {
		public long managedTownFacilityId;
		public int buildPointIndex;
		public int openState;
		public long buildTime;
		public int actionNo;
	}
	public class WeaponExp {
		public int tableId;
		public int level;
		public int exp;
	}
}
