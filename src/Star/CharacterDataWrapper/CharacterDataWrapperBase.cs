/*
 * Reads character values in one way whatever the source data is. The base stores only the data
 * type, and every getter returns a "none" default. These defaults are -1 for IDs, None for enums,
 * 0 for numbers and null for skill data. The generic subclass holds the source object for
 * subclasses to override getters from. The no-exist class keeps all the defaults, for empty or
 * locked slots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// キャラクターデータのラッパーの基底. 元のデータの種類によらず同じ呼び方で値を読む.
	/// 持たない値は無しを返す.
	/// </summary>
	public abstract class CharacterDataWrapperBase
	{
		/// <summary>
		/// Set once in the constructor; it tells callers which kind of source this wrapper reads.
		/// </summary>
		private eCharacterDataType m_CharacterDataType;

		public CharacterDataWrapperBase( eCharacterDataType characterDataType )
		{
			m_CharacterDataType = characterDataType;
		}

		public eCharacterDataType GetCharacterDataType() { return m_CharacterDataType; }

		public virtual long GetMngId() { return -1; }
		public virtual int GetCharaId() { return -1; }
		public virtual eCharaNamedType GetCharaNamedType() { return eCharaNamedType.None; }
		public virtual eClassType GetClassType() { return eClassType.None; }
		public virtual eElementType GetElementType() { return eElementType.None; }
		public virtual eRare GetRarity() { return eRare.None; }
		public virtual int GetCost() { return 0; }
		public virtual int GetLv() { return 0; }
		public virtual int GetMaxLv() { return 0; }
		public virtual long GetExp() { return 0; }
		public virtual long GetNowExp() { return 0; }
		public virtual long GetNowMaxExp() { return 0; }
		public virtual int GetLimitBreak() { return 0; }
		public virtual int GetFriendship() { return 0; }
		public virtual int GetFriendshipMax() { return 0; }
		public virtual long GetFriendshipExp() { return 0; }

		// レベルと経験値だけのパラメータ.
		public virtual EditUtility.OutputCharaParam GetCharaParamLvOnly()
		{
			// Built from the three getters. A subclass that does not override GetNowExp and
			// GetNowMaxExp gets 0 for both experience values.
			return new EditUtility.OutputCharaParam { Lv = GetLv(), NowExp = GetNowExp(), NextMaxExp = GetNowMaxExp() };
		}

		// ユニークスキル.
		public virtual SkillLearnData GetUniqueSkillLearnData() { return null; }
		public virtual int GetUniqueSkillLv() { return 0; }
		public virtual int GetUniqueSkillMaxLv() { return 0; }

		// クラススキル.
		public virtual int GetClassSkillsCount() { return 0; }
		public virtual List< SkillLearnData > GetClassSkillLearnDatas() { return null; }
		public virtual int[] GetClassSkillLevels() { return null; }
		/// <summary>
		/// The default is 0 for any index, since the base has no skills.
		/// </summary>
		public virtual int GetClassSkillLevel( int index ) { return 0; }
	}

	/// <summary>
	/// 元のデータ(data)を持つラッパー.
	/// </summary>
	public abstract class CharacterDataWrapperBaseExGen< T > : CharacterDataWrapperBase
	{
		protected T data;

		public CharacterDataWrapperBaseExGen( eCharacterDataType characterDataType, T in_data )
		: base( characterDataType )
		{
			data = in_data;
		}

		/// <summary>
		/// Debug.Assert only logs when data is null; execution continues.
		/// </summary>
		protected void Assert()
		{
			Debug.Assert( data != null, GetType().Name + ": no data." );
		}
	}

	/// <summary>
	/// キャラクターがいない枠(空き、ロック).
	/// </summary>
	public class CharacterDataWrapperNoExist : CharacterDataWrapperBase
	{
		/// <summary>
		/// No getters are overridden, so a slot built on this reports no character and no values.
		/// </summary>
		public CharacterDataWrapperNoExist( eCharacterDataType characterDataType )
		: base( characterDataType )
		{
			;
		}
	}
}
