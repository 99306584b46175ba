/*
 * Holds the player's profile and owned collections received from the server. UserDataManager
 * creates every container in its constructor, and the setters are private, so the properties are
 * never null. Its lookup helpers scan the lists linearly and return null, 0 or -1 when nothing
 * matches.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// プレイヤーのデータ.
	/// </summary>
	public class UserData
	{
		public long ID { get; set; }
		public string Name { get; set; }
		public string MyCode { get; set; }
		public string Comment { get; set; }
		public int Lv { get; set; }
		public long Exp { get; set; }
		public long Gold { get; set; }
		/// <summary>
		/// UnlimitedGem and LimitedGem are checked both together and apart. For example, with 30
		/// and 50, IsShortOfGem(60) is false but IsShortOfUnlimitedGem(60) is true.
		/// </summary>
		public long UnlimitedGem { get; set; }
		public long LimitedGem { get; set; }
		public int Stamina { get; set; }
		public int StaminaMax { get; set; }
		public int PartyCost { get; set; }		// パーティ1つのコスト上限.
		public int RoomObjectLimit { get; set; }	// しまっておける家具の数の上限.

		// 石(無償+有償)が n に足りない.
		public bool IsShortOfGem(long n) { return UnlimitedGem + LimitedGem < n; }

		// 無償石が n に足りない.
		public bool IsShortOfUnlimitedGem(long n) { return UnlimitedGem < n; }
	}

	/// <summary>
	/// サーバーから受け取ったプレイヤーのデータを持つ.
	/// </summary>
	public class UserDataManager
	{
		/// <summary>
		/// Each property is assigned once in the constructor. Other code fills them by changing the
		/// objects' contents.
		/// </summary>
		public UserData UserData { get; private set; }
		public List<UserCharacterData> UserCharaDatas { get; private set; }
		public List<UserBattlePartyData> UserBattlePartyDatas { get; private set; }
		public List<UserItemData> UserItemDatas { get; private set; }
		public List<UserMasterOrbData> UserMasterOrbDatas { get; private set; }
		public UserAdvData UserAdvData { get; private set; }
		public List<UserSupportPartyData> UserSupportPartyDatas { get; private set; }
		public List<UserWeaponData> UserWeaponDatas { get; private set; }
		public List<UserNamedData> UserNamedDatas { get; private set; }
		public UserTownData UserTownData { get; private set; }
		public List<UserTownObjectData> UserTownObjDatas { get; private set; }
		public List<UserRoomObjectData> UserRoomObjDatas { get; private set; }
		public UserRoomListData UserRoomListData { get; private set; }
		public UserFieldCharaData UserFieldChara { get; private set; }

		public UserDataManager()
		{
			UserData = new UserData();
			UserCharaDatas = new List<UserCharacterData>();
			UserBattlePartyDatas = new List<UserBattlePartyData>();
			UserItemDatas = new List<UserItemData>();
			UserMasterOrbDatas = new List<UserMasterOrbData>();
			UserAdvData = new UserAdvData();
			UserSupportPartyDatas = new List<UserSupportPartyData>();
			UserWeaponDatas = new List<UserWeaponData>();
			UserNamedDatas = new List<UserNamedData>();
			UserTownData = new UserTownData();
			UserTownObjDatas = new List<UserTownObjectData>();
			UserRoomObjDatas = new List<UserRoomObjectData>();
			UserRoomListData = new UserRoomListData();
			UserFieldChara = new UserFieldCharaData();
		}

		public UserCharacterData GetUserCharaData(long mngID)
		{
			// Find returns the first match or null, so entries with duplicate IDs after the first
			// are never returned. The same applies to the other lookups below.
			return UserCharaDatas.Find((UserCharacterData data) => data.MngID == mngID);
		}

		public UserBattlePartyData GetUserBattlePartyData(long mngID)
		{
			return UserBattlePartyDatas.Find((UserBattlePartyData data) => data.MngID == mngID);
		}

		public UserSupportPartyData GetUserSupportPartyData(long mngID)
		{
			return UserSupportPartyDatas.Find((UserSupportPartyData data) => data.MngID == mngID);
		}

		public UserWeaponData GetUserWeaponData(long mngID)
		{
			return UserWeaponDatas.Find((UserWeaponData data) => data.MngID == mngID);
		}

		public UserNamedData GetUserNamedData(eCharaNamedType namedType)
		{
			return UserNamedDatas.Find((UserNamedData data) => data.NamedType == namedType);
		}

		public int GetItemNum(int itemID)
		{
			UserItemData data = UserItemDatas.Find((UserItemData d) => d.ItemID == itemID);
			// An item with no entry counts as 0, not as missing.
			return data != null ? data.ItemNum : 0;
		}

		/// <summary>
		/// 装備中のマスターオーブの管理ID. 無ければ -1.
		/// </summary>
		public long GetEquipUserMasterOrbMngID()
		{
			// If several orbs have IsEquip set, the first in the list wins.
			UserMasterOrbData data = UserMasterOrbDatas.Find((UserMasterOrbData d) => d.IsEquip);
			return data != null ? data.MngID : -1;
		}
	}
}
