/*
 * Holds the player's town: a management ID, a level and the list of placed buildings. ClearData
 * resets all three together before AddBuildObjectData refills the list. UserTownObjectData is one
 * facility copied from a server PlayerTownFacility record, with a flag shared by the whole class
 * that SetConnect sets.
 */
using System.Collections.Generic;

namespace Star
{
	//============================================================
	// <T>プレイヤーのタウン(建物の配置)情報</T>
	//============================================================
	public class UserTownData
	{
		//----------------------------------------------------
		// <T>サーバーに送る建物 1件</T> (TownServerForm.Build)
		//----------------------------------------------------
		public class BuildObjectUp
		{
			public long m_ManageID;					// 設備の管理ID
			public int m_BuildPointIndex;			// 建築ポイント
			public int m_ObjID;						// 建物ID
			public bool m_IsOpen;					// 開放済み
			public long m_BuildingMs;				// 建築時間(ms)
			public long m_ActionTime;				// 完成時刻
		}

		//----------------------------------------------------
		// <T>配置済みの建物 1件</T>
		//----------------------------------------------------
		public class BuildObjectData : BuildObjectUp
		{
		}

		public long MngID { get; set; }				// タウンの管理ID
		public int Level { get; set; }
		public long DebugMngID { get; set; }		// デバッグ情報の管理ID
		public List<BuildObjectData> BuildObjectDatas { get; private set; }

		public UserTownData()
		{
			BuildObjectDatas = new List<BuildObjectData>();
		}

		//----------------------------------------------------
		// <T>建物を消してタウンを初期化します</T>
		// FMNGID - タウンの管理ID (-1:未登録)
		//----------------------------------------------------
		public void ClearData(long fmngid, int flevel)
		{
			MngID = fmngid;
			Level = flevel;
			// Emptying the list first keeps a rebuild from the server from duplicating buildings.
			BuildObjectDatas.Clear();
		}

		public void AddBuildObjectData(BuildObjectData pdata)
		{
			BuildObjectDatas.Add(pdata);
		}
	}

	//============================================================
	// <T>プレイヤーのタウン設備 1件</T>
	//============================================================
	public class UserTownObjectData
	{
		/// <summary>
		/// Static, so one value is shared by every facility and changed only through SetConnect.
		/// </summary>
		private static bool ms_Connect;				// サーバーの設備情報を表示に使う

		public long m_ManageID;
		public int m_ObjID;
		public int m_Lv;
		public long ActionTime { get; set; }		// 完成時刻

		public static void SetConnect(bool fconnect)
		{
			ms_Connect = fconnect;
		}

		public UserTownObjectData(ref WWWTypes.PlayerTownFacility pfacility)
		{
			// Values are copied from the server record at construction, so later changes to that
			// record are not reflected here.
			m_ManageID = pfacility.managedTownFacilityId;
			m_ObjID = pfacility.facilityId;
			m_Lv = pfacility.level;
			ActionTime = pfacility.actionTime;
		}
	}
}
