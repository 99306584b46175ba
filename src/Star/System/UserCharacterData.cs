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
		public int SkillID { get; set; }
		public int SkillLv { get; set; }
		public int SkillMaxLv { get; set; }
	}
}
