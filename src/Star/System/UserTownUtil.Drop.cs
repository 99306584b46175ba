/*
 * Looks up drop data for town schedules. GetFieldDropItems reads the field drop table and returns
 * the first reward of the first matching row. The two building methods fill a caller-owned
 * DropItemInfo. FindTownBuildToDropItemState picks a building by category, then hands its manage
 * ID to CalcTownBuildToDropItemState. That method re-finds the building in the shared
 * UserTownObjDatas list and derives the table ID, multiplier and up time from it.
 */
using System.Collections.Generic;

namespace Star
{
	//============================================================
	// <T>タウン情報のユーティリティ: 行動予定のドロップ</T>
	//============================================================
	public partial class UserTownUtil
	{
		//----------------------------------------------------
		// <T>フィールドドロップテーブルの品を戻します</T> 無ければ null
		//----------------------------------------------------
		public static UserScheduleData.DropState GetFieldDropItems(int fkeyid)
		{
			FieldItemDropListDB_Param[] plist = GameSystem.Inst.DbMng.FieldItemDropListDB.m_Params;
			for(int i = 0; i < plist.Length; i++){
				// The first row with this ID and a non-empty category wins, so later duplicate
				// rows are never read. Only element 0 of the category, object and count arrays is
				// used; any further rewards in that row are ignored.
				if(plist[i].m_ID == fkeyid && plist[i].m_Category.Length > 0){
					UserScheduleData.DropState pstate = new UserScheduleData.DropState();
					pstate.m_TableID = fkeyid;
					pstate.m_Category = (eXlsDropItemType)plist[i].m_Category[0];
					pstate.m_ObjectID = plist[i].m_ObjectID[0];
					pstate.m_Num = plist[i].m_Num[0];
					return pstate;
				}
			}
			return null;
		}

		//----------------------------------------------------
		// <T>その種別の建物の収益状態を求めます</T> 建物が無ければ false
		//----------------------------------------------------
		public static bool FindTownBuildToDropItemState(ref FieldObjDropItem.DropItemInfo pstate, eTownObjectCategory fcategory)
		{
			List<UserTownObjectData> plist = GameSystem.Inst.UserDataMng.UserTownObjDatas;
			for(int i = 0; i < plist.Count; i++){
				// The first owned building of the requested category decides the result. Other
				// buildings of the same category are never considered.
				if(GameSystem.Inst.DbMng.TownObjectListDB.GetParam(plist[i].m_ObjID).m_Category == (int)fcategory){
					return UserTownUtil.CalcTownBuildToDropItemState(ref pstate, plist[i].m_ManageID);
				}
			}
			return false;
		}

		//----------------------------------------------------
		// <T>建物(管理ID)の収益状態を求めます</T> 建物が無ければ false
		// テーブル番号は建物レベル分だけ進める
		//----------------------------------------------------
		public static bool CalcTownBuildToDropItemState(ref FieldObjDropItem.DropItemInfo pstate, long fmanageid)
		{
			// List.Find returns the first building with this manage ID, or null when none matches.
			UserTownObjectData pobj = GameSystem.Inst.UserDataMng.UserTownObjDatas.Find((UserTownObjectData d) => d.m_ManageID == fmanageid);
			if(pobj == null){
				return false;
			}
			// The table index is the level minus one, clamped at zero. For example, level 1 gives
			// table 0, level 4 gives table 3, and level 0 also gives 0.
			pstate.m_TableID = (pobj.m_Lv > 0) ? (pobj.m_Lv - 1) : 0;
			pstate.m_CalcNum = 1.0f;
			pstate.m_UpTime = GameSystem.Inst.DbMng.TownObjectListDB.GetParam(pobj.m_ObjID).m_UpTime;
			return true;
		}
	}
}
