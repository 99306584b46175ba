/*
 * Static helpers over the room data in GameSystem's UserDataMng. They clear the room and furniture
 * lists, look up rooms and furniture groups by management ID or server access ID, and count placed
 * and stored furniture from ManageLink lock flags.
 */
namespace Star
{
	//============================================================
	// <T>部屋と家具の情報のユーティリティ</T>
	//============================================================
	public class UserRoomUtil
	{
		public static void ClearRoomData()
		{
			GameSystem.Inst.UserDataMng.UserRoomListData.RoomDatas.Clear();
		}

		public static UserRoomData GetManageIDToUserRoomData(long fmngid)
		{
			return GameSystem.Inst.UserDataMng.UserRoomListData.RoomDatas.Find((UserRoomData r) => r.MngID == fmngid);
		}

		public static void ClearRoomObjData()
		{
			GameSystem.Inst.UserDataMng.UserRoomObjDatas.Clear();
		}

		public static UserRoomObjectData GetManageIDToUserRoomObjData(long fmngid)
		{
			// Returns the whole furniture group that contains the link, not the link itself.
			return GameSystem.Inst.UserDataMng.UserRoomObjDatas.Find((UserRoomObjectData d) => d.GetLink(fmngid) != null);
		}

		public static UserRoomObjectData GetAccessIDToUserRoomObjData(int faccessid)
		{
			return GameSystem.Inst.UserDataMng.UserRoomObjDatas.Find((UserRoomObjectData d) => d.AccessID == faccessid);
		}

		// その家具でしまってあるもの 1個の管理ID (無ければ -1)
		public static long GetRemainMngID(eRoomObjectCategory fcategory, int fresourceid)
		{
			foreach(UserRoomObjectData pdata in GameSystem.Inst.UserDataMng.UserRoomObjDatas){
				// Takes the first unlocked link of the first group matching both category and
				// resource ID.
				UserRoomObjectData.ManageLink plink = pdata.m_Links.Find((UserRoomObjectData.ManageLink l) => !l.m_Lock);
				if(pdata.ObjCategory == fcategory && pdata.ResourceID == fresourceid && plink != null){
					return plink.m_ManageID;
				}
			}
			return -1;
		}

		// 部屋に配置中の家具の数
		public static int GetUserRoomObjPlacementNum()
		{
			int num = 0;
			foreach(UserRoomObjectData pdata in GameSystem.Inst.UserDataMng.UserRoomObjDatas){
				// Placed furniture is links minus unlocked ones; for example, 5 links with 2
				// unlocked gives 3. This count and GetUserRoomObjRemainNum always add up to the
				// total number of links.
				num += pdata.m_Links.Count - pdata.RemainNum;
			}
			return num;
		}

		// しまってある家具の数
		public static int GetUserRoomObjRemainNum()
		{
			int num = 0;
			foreach(UserRoomObjectData pdata in GameSystem.Inst.UserDataMng.UserRoomObjDatas){
				num += pdata.RemainNum;
			}
			return num;
		}
	}
}
