/*
 * Describes a player-owned character as a management ID plus a CharacterParam. CharacterParam
 * holds growth values, learned skills and battle stats. SkillLearnData is the per-skill level
 * record used for both the unique skill and the class skills.
 */
using System;
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// プレイヤーが持つキャラクター.
	/// </summary>
	public class UserCharacterData
	{
		public long MngID { get; set; }
		public CharacterParam Param { get; set; }
	}

	[Serializable]
	public class CharacterParam
	{
		public int CharaID { get; set; }
		public int Lv { get; set; }
		public int MaxLv { get; set; }
		public long Exp { get; set; }
		public int LimitBreak { get; set; }
		public SkillLearnData UniqueSkillLearnData { get; set; }
		public List<SkillLearnData> ClassSkillLearnDatas { get; set; }

		// バトルのキャラ.
		public uint UniqueID { get; set; }				// CharacterManager が振る.
		/// <summary>
		/// NamedType starts at None and LeaderSkillID at -1 until they are set.
		/// </summary>
		public eCharaNamedType NamedType { get; set; } = eCharaNamedType.None;
		public eClassType ClassType { get; set; }
		public eElementType ElementType { get; set; }
		public int LeaderSkillID { get; set; } = -1;
		public int Hp { get; set; }
		public int Atk { get; set; }
		public int Mgc { get; set; }
		public int Def { get; set; }
		public int MDef { get; set; }
		public int Spd { get; set; }
		public int Luck { get; set; }
		public int ChargeCountMax { get; set; }
		/// <summary>
		/// Holds one entry per eStateAbnormal value below Num, all false until set.
		/// </summary>
		public bool[] IsRegistAbnormals { get; set; } = new bool[(int)eStateAbnormal.Num];	// 状態異常ごとの耐性.
	}

	/// <summary>
	/// 習得スキル. SkillID -1 は無し.
	/// </summary>
	[Serializable]
	public class SkillLearnData
	{
		/// <summary>
		/// Leaves every property at its default of zero.
		/// </summary>
		public SkillLearnData()
		{
		}

		// totalUseNum(使用回数 -1:不明), isConfirmed はクライアントでは使わない.
		public SkillLearnData(int skillID, int skillLv, int skillMaxLv, long totalUseNum, sbyte expTableID, bool isConfirmed)
		{
			SkillID = skillID;
			SkillLv = skillLv;
			SkillMaxLv = skillMaxLv;
			// totalUseNum and isConfirmed are accepted but not stored.
			ExpTableID = expTableID;
		}

		public int SkillID { get; set; }
		public int SkillLv { get; set; }
		public int SkillMaxLv { get; set; }
		public sbyte ExpTableID { get; set; }	// SkillExpDB のテーブル.
	}
}
