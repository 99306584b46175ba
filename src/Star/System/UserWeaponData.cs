/*
 * Holds one owned weapon's management ID, weapon ID, level and skill level.
 */
namespace Star
{
	/// <summary>
	/// プレイヤーが持つ武器.
	/// </summary>
	public class UserWeaponData
	{
		public long MngID { get; set; }
		public int WeaponID { get; set; }
		public int Lv { get; set; }
		public int SkillLv { get; set; }
	}
}
