using UnityEngine;

namespace Star
{
	// 行動予定ドロップの計算種別
	public enum eXlsDropCalcType
	{
		normal,		// テーブル番号そのまま
		chara,		// キャラごとのテーブル番号を加算
		build,		// 行動先の建物の収益で決める
	}

	// フィールドドロップの付与種別 (FieldItemDropListDB の m_Category)
	public enum eXlsDropItemType
	{
		Item,		// アイテム
		MoneyStart,	// お金 (お金の建物があればその収益で増える)
	}

	public class FieldItemDropListDB : ScriptableObject
	{
		public FieldItemDropListDB_Param[] m_Params;
	}

	// タウン建物のドロップ
	public class FieldObjDropItem
	{
		public class DropItemInfo
		{
			public int		m_TableID;		// ドロップテーブル番号への加算値 (建物レベル)
			public float	m_CalcNum = 1.0f;	// 収益倍率
			public int		m_UpTime;		// 収益1回分の時間 (0 は時間によらない)

			// 行動時間にて収益をアップ
			public void CalcTimeToUp(int ftime)
			{
				if(m_UpTime > 0){
					// Scales by the elapsed time over one period. With m_UpTime 60 and ftime 180,
					// 1.0 × 3 gives 3.0. Repeated calls multiply again.
					m_CalcNum *= (float)ftime / m_UpTime;
				}
			}
		}
	}
}
