/*
 * Searches the room object rows held by GameSystem's database manager using Array.Find, which
 * returns the first match or a default row. For that reason, GetIDToCategory gives Desk for an
 * unknown access key, since the default m_Category is 0.
 */
namespace Star
{
	/// <summary>
	/// 部屋オブジェクトのマスターデータを引く.
	/// </summary>
	public static class RoomObjectListUtil
	{
		private static RoomObjectListDB_Param[] Params { get { return GameSystem.Inst.DbMng.RoomObjectListDB.m_Params; } }

		public static RoomObjectListDB_Param GetObjectParam(eRoomObjectCategory category, int objID)
		{
			return System.Array.Find(Params, (RoomObjectListDB_Param p) => p.m_Category == (int)category && p.m_ID == objID);
		}

		// サーバーのID (roomObjectId) から.
		public static RoomObjectListDB_Param GetAccessKeyToObjectParam(int accessKey)
		{
			return System.Array.Find(Params, (RoomObjectListDB_Param p) => p.m_DBAccessID == accessKey);
		}

		public static eRoomObjectCategory GetIDToCategory(int accessKey)
		{
			return (eRoomObjectCategory)GetAccessKeyToObjectParam(accessKey).m_Category;
		}
	}
}
