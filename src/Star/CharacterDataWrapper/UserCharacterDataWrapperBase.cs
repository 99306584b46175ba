/*
 * Reads a player character for the wrapper interface. Level, experience, limit break and skills
 * come from the character's Param. Class, element, rarity, cost and named type come from the
 * CharaListDB row for its character ID. Friendship comes from UserNamedData, found by that named
 * type. The friendship maximum comes from NamedFriendshipExpDB through NamedListDB. The result
 * wrapper builds one from a character looked up by management ID.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// プレイヤーのキャラクター(UserCharacterData)のラッパー. 値は Param とマスターデータ、友情度は UserNamedData から.
	/// </summary>
	public class UserCharacterDataWrapperBase : CharacterDataWrapperBaseExGen< UserCharacterData >
	{
		public UserCharacterDataWrapperBase( eCharacterDataType characterDataType, UserCharacterData in_data )
		: base( characterDataType, in_data )
		{
			;
		}

		/// <summary>
		/// The master row is looked up on every call, so each master-based getter repeats this
		/// lookup.
		/// </summary>
		protected CharacterListDB_Param GetCharaListParam()
		{
			return SingletonMonoBehaviour< GameSystem >.Inst.DbMng.CharaListDB.GetParam( GetCharaId() );
		}

		protected UserNamedData GetUserNamedData()
		{
			// Two-step lookup: the character ID gives the CharaListDB row, the row gives the named
			// type, and the named type gives the user's named data.
			return SingletonMonoBehaviour< GameSystem >.Inst.UserDataMng.GetUserNamedData( GetCharaNamedType() );
		}

		public override long GetMngId() { return data.MngID; }
		public override int GetCharaId() { return data.Param.CharaID; }
		/// <summary>
		/// The master field is stored as a number and cast to the enum.
		/// </summary>
		public override eCharaNamedType GetCharaNamedType() { return (eCharaNamedType)GetCharaListParam().m_NamedType; }
		public override eClassType GetClassType() { return (eClassType)GetCharaListParam().m_Class; }
		public override eElementType GetElementType() { return (eElementType)GetCharaListParam().m_Element; }
		public override eRare GetRarity() { return (eRare)GetCharaListParam().m_Rare; }
		public override int GetCost() { return GetCharaListParam().m_Cost; }
		public override int GetLv() { return data.Param.Lv; }
		public override int GetMaxLv() { return data.Param.MaxLv; }
		public override long GetExp() { return data.Param.Exp; }
		public override int GetLimitBreak() { return data.Param.LimitBreak; }

		public override int GetFriendship()
		{
			UserNamedData und = GetUserNamedData();
			// The player may have no named data for this character; both friendship getters then
			// return 0.
			return und != null ? und.FriendShip : 0;
		}

		public override long GetFriendshipExp()
		{
			UserNamedData und = GetUserNamedData();
			return und != null ? und.FriendShipExp : 0;
		}

		public override int GetFriendshipMax()
		{
			DatabaseManager dbMng = SingletonMonoBehaviour< GameSystem >.Inst.DbMng;
			// The named list row gives a friendship table ID, and that table gives the maximum
			// friendship.
			return dbMng.NamedFriendshipExpDB.GetFriendShipMax( dbMng.NamedListDB.GetParam( GetCharaNamedType() ).m_FriendshipTableID );
		}

		// ユニークスキル.
		public override SkillLearnData GetUniqueSkillLearnData() { return data.Param.UniqueSkillLearnData; }
		/// <summary>
		/// Both skill level getters read through UniqueSkillLearnData without a null check, so
		/// Param must hold it.
		/// </summary>
		public override int GetUniqueSkillLv() { return data.Param.UniqueSkillLearnData.SkillLv; }
		public override int GetUniqueSkillMaxLv() { return data.Param.UniqueSkillLearnData.SkillMaxLv; }

		// クラススキル.
		public override int GetClassSkillsCount() { return data.Param.ClassSkillLearnDatas.Count; }
		public override List< SkillLearnData > GetClassSkillLearnDatas() { return data.Param.ClassSkillLearnDatas; }

		public override int[] GetClassSkillLevels()
		{
			// One level per class skill, in list order. For example, skills with levels 3 and 1
			// give [3, 1].
			return data.Param.ClassSkillLearnDatas.ConvertAll( ( SkillLearnData sld ) => sld.SkillLv ).ToArray();
		}

		public override int GetClassSkillLevel( int index )
		{
			// The index must be within ClassSkillLearnDatas; GetClassSkillsCount gives the bound.
			return data.Param.ClassSkillLearnDatas[ index ].SkillLv;
		}
	}

	/// <summary>
	/// 編集結果シーン用. 結果のキャラ(m_CharaMngID)のラッパー.
	/// </summary>
	public class CharacterEditResultSceneCharacterParamWrapper : UserCharacterDataWrapperBase
	{
		public CharacterEditResultSceneCharacterParamWrapper( eCharacterDataType characterDataType, EditMain.EditAdditiveSceneResultData result )
		: base( characterDataType, result == null ? null : SingletonMonoBehaviour< GameSystem >.Inst.UserDataMng.GetUserCharaData( result.m_CharaMngID ) )
		{
			;
		}
	}

	/// <summary>
	/// 変化の前後を持つシミュレーションのラッパー. 前は元のキャラ、後は派生クラスがパラメータから返す.
	/// </summary>
	public class HaveBeforeAfterCharaParamCharacterEditSceneCharacterParamWrapper< T > : CharacterEditSceneCharacterParamWrapperExGen< T > where T : EditUtility.CharacterEditSimulateParam
	{
		public HaveBeforeAfterCharaParamCharacterEditSceneCharacterParamWrapper( eCharacterDataType characterDataType, T param )
		: base( characterDataType, param )
		{
			;
		}
	}

	/// <summary>
	/// 限界突破結果の前後の一方のキャラクター.
	/// </summary>
	public class LimitBreakResultBeforeAfterPairPartCharacterWrapper : CharacterEditResultSceneBeforeAfterPairPartCharacterDataWrapper< EditMain.LimitBreakResultData >
	{
		public LimitBreakResultBeforeAfterPairPartCharacterWrapper( eCharacterDataType characterDataType, EditMain.LimitBreakResultData result )
		: base( characterDataType, result )
		{
			;
		}
	}
}
