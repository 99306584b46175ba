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
	}

	/// <summary>
	/// 習得スキル. SkillID -1 は無し.
	/// </summary>
	[Serializable]
	public class SkillLearnData
	{
		public SkillLearnData()
		{
		}

		// totalUseNum(使用回数 -1:不明), isConfirmed はクライアントでは使わない.
		public SkillLearnData(int skillID, int skillLv, int skillMaxLv, long totalUseNum, sbyte expTableID, bool isConfirmed)
		{
			SkillID = skillID;
			SkillLv = skillLv;
			SkillMaxLv = skillMaxLv;
			ExpTableID = expTableID;
		}

		public int SkillID { get; set; }
		public int SkillLv { get; set; }
		public int SkillMaxLv { get; set; }
		public sbyte ExpTableID { get; set; }	// SkillExpDB のテーブル.
	}
}
