/*
 * A flattened snapshot of a friend's support character: growth values, skill levels stored as
 * plain numbers instead of SkillLearnData, weapon and friendship in one record.
 */
namespace Star
{
	/// <summary>
	/// フレンドのサポートキャラクター. 武器は WeaponID -1 で無し.
	/// </summary>
	public class UserSupportData
	{
		public long MngID { get; set; }
		public int CharaID { get; set; }
		public int Lv { get; set; }
		public int MaxLv { get; set; }
		public long Exp { get; set; }
		public int LimitBreak { get; set; }
		public int UniqueSkillLv { get; set; }
		/// <summary>
		/// Holds one level per class skill, in place of CharacterParam's ClassSkillLearnDatas.
		/// </summary>
		public int[] ClassSkillLvs { get; set; }
		public int WeaponID { get; set; }
		public int WeaponLv { get; set; }
		public int WeaponSkillLv { get; set; }
		public int FriendShip { get; set; }
		public long FriendShipExp { get; set; }
	}
}
