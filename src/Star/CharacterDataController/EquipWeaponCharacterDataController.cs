/*
 * A character in a party screen. The base forwards every value to a CharacterDataWrapperBase and
 * keeps a controller type. Its weapon getters are virtual. The party member subclass adds the
 * party and slot index. The managed subclass reads the weapon from the player's battle or support
 * party data on every call, so it reflects edits made after setup.
 */
namespace Star
{
	/// <summary>
	/// 武器を装備できるキャラクター. ラッパー(CharacterDataWrapperBase)の値と、装備している武器を返す.
	/// </summary>
	public class EquipWeaponCharacterDataController
	{
		protected CharacterDataWrapperBase m_Data;
		protected eCharacterDataControllerType m_ControllerType;

		public EquipWeaponCharacterDataController( eCharacterDataControllerType controllerType, CharacterDataWrapperBase data )
		{
			m_ControllerType = controllerType;
			m_Data = data;
		}

		public eCharacterDataType GetCharacterDataType() { return m_Data.GetCharacterDataType(); }
		public eCharacterDataControllerType GetCharacterDataControllerType() { return m_ControllerType; }
		public long GetCharaMngId() { return m_Data.GetMngId(); }
		public int GetCharaId() { return m_Data.GetCharaId(); }
		public int GetLv() { return m_Data.GetLv(); }
		public int GetMaxLv() { return m_Data.GetMaxLv(); }
		public int GetLimitBreak() { return m_Data.GetLimitBreak(); }
		public int GetCost() { return m_Data.GetCost(); }
		public eClassType GetClassType() { return m_Data.GetClassType(); }
		public eCharaNamedType GetCharaNamedType() { return m_Data.GetCharaNamedType(); }
		public int GetFriendship() { return m_Data.GetFriendship(); }
		public long GetFriendshipExp() { return m_Data.GetFriendshipExp(); }
		public int GetFriendshipMax() { return m_Data.GetFriendshipMax(); }

		// 装備している武器の管理ID(-1:無し).
		public virtual long GetWeaponMngId()
		{
			// The base has no weapon management ID, so it always returns -1.
			return -1;
		}

		// 装備している武器(-1:無し). フレンドのサポートキャラはそのデータの武器.
		public virtual int GetWeaponId()
		{
			// Only a friend's support data carries a weapon ID here; any other wrapper gives -1.
			UserSupportDataWrapper support = m_Data as UserSupportDataWrapper;
			return support != null ? support.GetWeaponIdNaked() : -1;
		}
	}

	/// <summary>
	/// パーティのスロットのキャラクター.
	/// </summary>
	public class EquipWeaponPartyMemberController : EquipWeaponCharacterDataController
	{
		/// <summary>
		/// Party page index and slot within it; the managed subclass uses them to find the weapon
		/// in the party data.
		/// </summary>
		protected int m_PartyIndex;
		protected int m_PartySlotIndex;

		public EquipWeaponPartyMemberController( eCharacterDataControllerType controllerType, CharacterDataWrapperBase data, int partyIndex, int partySlotIndex )
		: base( controllerType, data )
		{
			m_PartyIndex = partyIndex;
			m_PartySlotIndex = partySlotIndex;
		}

		public int GetPartyIndex() { return m_PartyIndex; }
		public int GetPartySlotIndex() { return m_PartySlotIndex; }
	}

	/// <summary>
	/// プレイヤーのパーティ(バトル/サポート)のメンバー. 武器は呼ぶたびにパーティのデータから読む.
	/// </summary>
	public class EquipWeaponManagedPartyMemberController : EquipWeaponPartyMemberController
	{
		public EquipWeaponManagedPartyMemberController( eCharacterDataControllerType controllerType, CharacterDataWrapperBase data, int partyIndex, int partySlotIndex )
		: base( controllerType, data, partyIndex, partySlotIndex )
		{
			;
		}

		public override long GetWeaponMngId()
		{
			// Only ManagedBattleParty reads from the battle party; any other controller type reads
			// from the support party at the same indexes.
			if( m_ControllerType == eCharacterDataControllerType.ManagedBattleParty )
			{
				return EditUtility.GetBattlePartyUserBattlePartyData( m_PartyIndex ).GetWeaponAt( m_PartySlotIndex );
			}
			return EditUtility.GetSupportPartyUserSupportPartyData( m_PartyIndex ).GetWeaponAt( m_PartySlotIndex );
		}

		public override int GetWeaponId()
		{
			// The management ID is looked up in the user's weapons. If no weapon is found, for
			// example for an ID of -1, the result is -1.
			UserWeaponData weapon = SingletonMonoBehaviour< GameSystem >.Inst.UserDataMng.GetUserWeaponData( GetWeaponMngId() );
			return weapon != null ? weapon.WeaponID : -1;
		}
	}
}
