namespace Star
{
	//============================================================
	// <T>キャラの行動予定</T>
	//============================================================
	public class UserScheduleData
	{
		// フィールドドロップ品 (FieldItemDropListDB の1件目)
		public class DropState
		{
			/// <summary>
			/// A plain holder. Nothing here checks that m_ObjectID fits m_Category.
			/// </summary>
			public int m_TableID;				// FieldItemDropListDB の m_ID
			public eXlsDropItemType m_Category;	// 付与種別
			public int m_ObjectID;				// ItemListDB の m_ID
			public int m_Num;					// 付与数
		}
	}
}
