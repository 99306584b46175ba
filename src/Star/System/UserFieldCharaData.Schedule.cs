/*
 * Adds schedule drop fields to RoomInCharaData: the management ID of the target building, and a
 * drop table key and multiplier that SetScheduleDropKey sets together.
 */
namespace Star
{
	// フィールド(部屋・タウン)にいるキャラの行動予定ドロップ. 他の項目は UserFieldCharaData 本体.
	public partial class UserFieldCharaData
	{
		public partial class RoomInCharaData
		{
			public long TownBuildManageID { get; set; } = -1;	// 行動先の建物の管理ID
			/// <summary>
			/// Stays -1 until a key is set, and the multiplier stays 0 until then.
			/// </summary>
			public int m_ScheduleDropKey = -1;				// 行動予定で得たドロップテーブル番号
			public float m_ScheduleDropMag;					// その倍率

			public void SetScheduleDropKey(int fkeyid, float fmag)
			{
				m_ScheduleDropKey = fkeyid;
				m_ScheduleDropMag = fmag;
			}
		}
	}
}
