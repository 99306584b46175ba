/*
 * Holds a grid of parties by slots, with a name and a management ID per party. Each subclass's
 * SetupEx sizes the arrays through SetupParties and fills every cell. The player's parties fill
 * cells with managed members or Empty. The friend's parties fill cells with support data, Empty or
 * Locked. The managed subclasses also rename the player's party data and set
 * GlobalParam.IsDirtyPartyEdit, which EditState_PartyEdit checks before leaving.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// 武器を装備できるキャラクターのパーティの並び. パーティごとの名前と管理ID、スロットごとのメンバー.
	/// </summary>
	public class EquipWeaponPartiesController
	{
		protected string[] m_PartyNames;
		protected long[] m_PartyMngIds;
		protected EquipWeaponPartyMemberController[,] m_Members;

		/// <summary>
		/// Must be called before any getter or setter; it replaces all three arrays, so earlier
		/// content is lost.
		/// </summary>
		protected void SetupParties( int partyNum, int memberNum )
		{
			m_PartyNames = new string[ partyNum ];
			m_PartyMngIds = new long[ partyNum ];
			m_Members = new EquipWeaponPartyMemberController[ partyNum, memberNum ];
		}

		/// <summary>
		/// The counts come from the member grid dimensions: parties on the first, slots on the
		/// second.
		/// </summary>
		public int HowManyParties() { return m_Members.GetLength( 0 ); }
		public int HowManyPartyMemberAll() { return m_Members.GetLength( 1 ); }
		public string GetPartyName( int partyIndex ) { return m_PartyNames[ partyIndex ]; }
		public long GetPartyMngId( int partyIndex ) { return m_PartyMngIds[ partyIndex ]; }
		public EquipWeaponPartyMemberController GetMember( int partyIndex, int slotIndex ) { return m_Members[ partyIndex, slotIndex ]; }

		public virtual void SetPartyName( int partyIndex, string partyName )
		{
			m_PartyNames[ partyIndex ] = partyName;
		}

		// プレイヤーのパーティのスロット. キャラがいなければ空き.
		protected void SetupManagedMember( eCharacterDataControllerType controllerType, long charaMngId, int partyIndex, int slotIndex )
		{
			UserCharacterData chara = SingletonMonoBehaviour< GameSystem >.Inst.UserDataMng.GetUserCharaData( charaMngId );
			// A management ID with no user character gives an Empty slot that keeps its party and
			// slot indexes.
			m_Members[ partyIndex, slotIndex ] = chara != null
				? new EquipWeaponManagedPartyMemberController( controllerType, new UserCharacterDataWrapperBase( eCharacterDataType.UserCharacterData, chara ), partyIndex, slotIndex )
				: new EquipWeaponPartyMemberController( eCharacterDataControllerType.Empty, new CharacterDataEmpty(), partyIndex, slotIndex );
		}
	}

	/// <summary>
	/// プレイヤーのバトルパーティ.
	/// </summary>
	public class EquipWeaponManagedBattlePartiesController : EquipWeaponPartiesController
	{
		public EquipWeaponManagedBattlePartiesController SetupEx()
		{
			List< UserBattlePartyData > parties = SingletonMonoBehaviour< GameSystem >.Inst.UserDataMng.UserBattlePartyDatas;
			// The slot width comes from the first party's slot count. With no parties the grid is
			// 0 by 0.
			SetupParties( parties.Count, parties.Count > 0 ? parties[ 0 ].GetSlotNum() : 0 );
			for( int i = 0; i < parties.Count; i++ )
			{
				m_PartyNames[ i ] = parties[ i ].PartyName;
				m_PartyMngIds[ i ] = parties[ i ].MngID;
				for( int j = 0; j < parties[ i ].GetSlotNum(); j++ )
				{
					SetupManagedMember( eCharacterDataControllerType.ManagedBattleParty, parties[ i ].GetMemberAt( j ), i, j );
				}
			}
			return this;
		}

		// パーティのデータにも名前を付ける(未送信の編成になる).
		public override void SetPartyName( int partyIndex, string partyName )
		{
			base.SetPartyName( partyIndex, partyName );
			// The name is also written into the user's party data, and the edit is marked dirty so
			// it is sent later.
			EditUtility.GetBattlePartyUserBattlePartyData( partyIndex ).PartyName = partyName;
			SingletonMonoBehaviour< GameSystem >.Inst.GlobalParam.IsDirtyPartyEdit = true;
		}
	}

	/// <summary>
	/// プレイヤーのサポートパーティ.
	/// </summary>
	public class EquipWeaponManagedSupportPartiesController : EquipWeaponPartiesController
	{
		public EquipWeaponManagedSupportPartiesController SetupEx()
		{
			GameSystem gameSystem = SingletonMonoBehaviour< GameSystem >.Inst;
			List< UserSupportPartyData > parties = gameSystem.UserDataMng.UserSupportPartyDatas;
			// The width is fixed at SUPPORTPARTY_MEMBER_MAX, whatever the slot count of each
			// party.
			SetupParties( parties.Count, EditDefine.SUPPORTPARTY_MEMBER_MAX );
			for( int i = 0; i < parties.Count; i++ )
			{
				m_PartyNames[ i ] = parties[ i ].PartyName;
				m_PartyMngIds[ i ] = parties[ i ].MngID;
				for( int j = 0; j < EditDefine.SUPPORTPARTY_MEMBER_MAX; j++ )
				{
					// Slots beyond the party's own slot count are looked up with management ID -1.
					SetupManagedMember( eCharacterDataControllerType.ManagedSupportParty, j < parties[ i ].GetSlotNum() ? parties[ i ].GetMemberAt( j ) : -1, i, j );
				}
			}
			return this;
		}

		// パーティのデータにも名前を付ける(未送信の編成になる).
		public override void SetPartyName( int partyIndex, string partyName )
		{
			base.SetPartyName( partyIndex, partyName );
			// The same as the battle version, but it writes into the support party data.
			EditUtility.GetSupportPartyUserSupportPartyData( partyIndex ).PartyName = partyName;
			SingletonMonoBehaviour< GameSystem >.Inst.GlobalParam.IsDirtyPartyEdit = true;
		}
	}

	/// <summary>
	/// フレンドのサポートパーティ(見るだけ). supportLimit 以降のスロットはロック.
	/// </summary>
	public class EquipWeaponUnmanagedSupportPartiesController : EquipWeaponPartiesController
	{
		public class UnmanagedSupportPartyInformation
		{
			/// <summary>
			/// One friend's party: a member list, which may be null or short, and a display name.
			/// </summary>
			public List< UserSupportData > supportDatas;
			public string partyName;
		}

		public EquipWeaponUnmanagedSupportPartiesController SetupEx( List< UnmanagedSupportPartyInformation > infos, int supportLimit )
		{
			SetupParties( infos.Count, EditDefine.SUPPORTPARTY_MEMBER_MAX );
			for( int i = 0; i < infos.Count; i++ )
			{
				List< UserSupportData > datas = infos[ i ].supportDatas;
				m_PartyNames[ i ] = infos[ i ].partyName;
				// Friend parties have no management ID here, so -1 is stored.
				m_PartyMngIds[ i ] = -1;
				for( int j = 0; j < EditDefine.SUPPORTPARTY_MEMBER_MAX; j++ )
				{
					// Slots at or past supportLimit are locked even if data exists. For example,
					// with supportLimit 2, slots 0 and 1 show data or Empty, and slot 2 onward is
					// Locked.
					if( supportLimit <= j )
					{
						m_Members[ i, j ] = new EquipWeaponPartyMemberController( eCharacterDataControllerType.Locked, new CharacterDataLocked(), i, j );
					}
					else if( datas != null && j < datas.Count && datas[ j ] != null )
					{
						m_Members[ i, j ] = new EquipWeaponPartyMemberController( eCharacterDataControllerType.UnmanagedSupportParty, new UserSupportDataWrapper( datas[ j ] ), i, j );
					}
					else
					{
						m_Members[ i, j ] = new EquipWeaponPartyMemberController( eCharacterDataControllerType.Empty, new CharacterDataEmpty(), i, j );
					}
				}
			}
			return this;
		}
	}
}
