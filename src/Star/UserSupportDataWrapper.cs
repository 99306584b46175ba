/*
 * Adapts a support user's UserSupportData to the character-wrapper interface. Most getters read
 * that data directly, and the rest query master databases through the GameSystem singleton. The
 * constructor looks up the character list entry once and prebuilds skill learn data for the unique
 * skill and for each class skill. Both skill caps come from EditUtility.GetSkillMaxLv for the
 * character ID and limit break. Weapon getters resolve a missing weapon to the class default, so
 * weapon limits and skills still have values when nothing is equipped.
 */
using System.Collections.Generic;

//=============================================================================
/// <summary>
/// UserSupportDataWrapper
/// サポートユーザデータ用.
/// </summary>
//=============================================================================
namespace Star
{
	public class UserSupportDataWrapper : CharacterDataWrapperBaseExGen< UserSupportData >
	{
		/// <summary>
		/// Stays null when constructed with null data. The named-type, class, element and rarity
		/// getters dereference it.
		/// </summary>
		protected CharacterListDB_Param m_CharaListParam;
		protected SkillLearnData m_UniqueSkillLearnData;
		protected List< SkillLearnData > m_ClassSkillLearnDatas;

        public UserSupportDataWrapper
		(
			UserSupportData in_data
		)
		: base
		(
			eCharacterDataType.UserSupportData,
			in_data
		)
		{
			if( in_data != null )
			{
				m_CharaListParam = CharacterListDB_Ext.GetParam( SingletonMonoBehaviour< GameSystem >.Inst.DbMng.CharaListDB, in_data.CharaID );

				m_UniqueSkillLearnData = new SkillLearnData( 
					m_CharaListParam.m_CharaSkillID, 
					in_data.UniqueSkillLv, 
					EditUtility.GetSkillMaxLv( m_CharaListParam.m_CharaID, in_data.LimitBreak ),
					-1, 
					m_CharaListParam.m_CharaSkillExpTableID, 
					true );

				// The class skill list is built only when levels exist, so GetClassSkillLearnDatas
				// may return null. Index i also reads m_ClassSkillIDs, which needs at least as
				// many entries as ClassSkillLvs.
				if( in_data.ClassSkillLvs != null )
				{
					m_ClassSkillLearnDatas = new List< SkillLearnData >();
					for( int i = 0; i < in_data.ClassSkillLvs.Length; i ++ )
					{
						m_ClassSkillLearnDatas.Add( new SkillLearnData( 
							m_CharaListParam.m_ClassSkillIDs[ i ],
							data.ClassSkillLvs[ i ],
							EditUtility.GetSkillMaxLv( m_CharaListParam.m_CharaID, in_data.LimitBreak ),
							-1, 
							m_CharaListParam.m_CharaSkillExpTableID,
							true ) );
					}
				}
			}
		}

		public override long GetMngId()
		{
			return data.MngID;
		}

		public override int GetCharaId()
		{
			return data.CharaID;
		}

        public override eCharaNamedType GetCharaNamedType()
        {
            return (eCharaNamedType)m_CharaListParam.m_NamedType;
        }

        public override eClassType GetClassType()
		{
			return (eClassType)m_CharaListParam.m_Class;
		}

		public override eElementType GetElementType()
		{
			return (eElementType)m_CharaListParam.m_Element;
		}

		public override eRare GetRarity()
		{
			return (eRare)m_CharaListParam.m_Rare;
		}

		public override int GetCost()
		{
			return EditUtility.CalcCharaCostFromUserSupportData( data, false ) ;
		}

		public override int GetLv()
		{
			return data.Lv;
		}

		public override int GetMaxLv()
		{
			return data.MaxLv;
		}

		public override long GetExp()
		{
			return data.Exp;
		}

		public override int GetLimitBreak()
		{
			return data.LimitBreak;
		}

		/// <summary>
		/// A negative stored ID is replaced by the class default weapon, found through a fresh
		/// character list lookup rather than the cached entry.
		/// </summary>
		public int GetWeaponId()
		{
			int weapon_id = GetWeaponIdNaked();

			if( weapon_id < 0 )
			{
				CharacterListDB_Param param = CharacterListDB_Ext.GetParam( SingletonMonoBehaviour< GameSystem >.Inst.DbMng.CharaListDB, GetCharaId() );
				WeaponParam weaponParam = new WeaponParam();
				CharacterUtility.SetupDefaultWeaponParam( weaponParam, (eClassType)param.m_Class );
				weapon_id = weaponParam.WeaponID;
			}
			return weapon_id;
		}

		public int GetWeaponIdNaked()
		{
			return data.WeaponID;
		}

		/// <summary>
		/// This checks the raw ID, so an unequipped character reports -1 even though GetWeaponId
		/// yields a default weapon.
		/// </summary>
		public int GetWeaponLv()
		{
			if( data.WeaponID <= -1 )
			{
				return -1;
			}
			return data.WeaponLv;
		}

		public int GetWeaponMaxLv()
		{
			return WeaponListDB_Ext.GetParam( SingletonMonoBehaviour< GameSystem >.Inst.DbMng.WeaponListDB, GetWeaponId() ).m_LimitLv;
		}

		public long GetWeaponExp()
		{
			return 0;
		}

		/// <summary>
		/// Each call does a new lookup by the resolved ID. The skill ID, exp table and max level
		/// getters all go through it.
		/// </summary>
		public WeaponListDB_Param GetWeaponListDBParam()
		{
			return WeaponListDB_Ext.GetParam( SingletonMonoBehaviour< GameSystem >.Inst.DbMng.WeaponListDB, GetWeaponId() );
		}

		public int GetWeaponSkillID()
		{
			return GetWeaponListDBParam().m_SkillID;
		}

		public sbyte GetWeaponSkillExpTableID()
		{
			return GetWeaponListDBParam().m_SkillExpTableID;
		}

		public int GetWeaponSkillLv()
		{
			return data.WeaponSkillLv;
		}

		public int GetWeaponSkillMaxLv()
		{
			return SkillExpDB_Ext.GetMaxLv( SingletonMonoBehaviour< GameSystem >.Inst.DbMng.SkillExpDB, GetWeaponSkillExpTableID() );
		}

		public override int GetFriendship()
		{
			return data.FriendShip;
		}

		/// <summary>
		/// The lookups chain: the named type comes from the character list entry, then the named
		/// list gives the friendship table ID, then that table gives the maximum.
		/// </summary>
		public override int GetFriendshipMax()
		{
			DatabaseManager dbMng = SingletonMonoBehaviour< GameSystem >.Inst.DbMng;
			return NamedFriendshipExpDB_Ext.GetFriendShipMax( dbMng.NamedFriendshipExpDB, NamedListDB_Ext.GetParam( dbMng.NamedListDB, GetCharaNamedType() ).m_FriendshipTableID );

		}

		public override long GetFriendshipExp()
		{
			return data.FriendShipExp;
		}

		// ユニークスキル.
		public override SkillLearnData GetUniqueSkillLearnData()
		{
			return m_UniqueSkillLearnData;
		}

		public override int GetUniqueSkillLv()
		{
			return data.UniqueSkillLv;
		}

		public override int GetUniqueSkillMaxLv()
		{
			Assert();
			return m_UniqueSkillLearnData.SkillMaxLv;
		}

		// クラススキル.
		public override int GetClassSkillsCount()
		{
			// Unlike most getters, this tolerates null data and returns 0.
			if( data == null || data.ClassSkillLvs == null )
			{
				return 0;
			}

			return data.ClassSkillLvs.Length;
		}

		public override List< SkillLearnData > GetClassSkillLearnDatas ()
		{
			return m_ClassSkillLearnDatas;
		}

		public override int[] GetClassSkillLevels()
		{
			return data.ClassSkillLvs;
		}

		/// <summary>
		/// Missing or out-of-range levels default to 1. For levels {3, 5}, index 1 gives 5, while
		/// index 2 or -1 gives 1.
		/// </summary>
		public override int GetClassSkillLevel(int index)
		{
			int[] classSkillLevels = GetClassSkillLevels();
			if( classSkillLevels == null || index < 0 || classSkillLevels.Length <= index )
			{
				return 1;
			}
			return classSkillLevels[ index ];
		}
	}
}
