/*
 * Holds one owned master orb; UserDataManager.GetEquipUserMasterOrbMngID finds the equipped one
 * through IsEquip.
 */
namespace Star
{
	/// <summary>
	/// プレイヤーが持つマスターオーブ. 装備できるのは1つ.
	/// </summary>
	public class UserMasterOrbData
	{
		public long MngID { get; set; }
		public int OrbID { get; set; }
		public int Lv { get; set; }
		public bool IsEquip { get; set; }
	}
}
