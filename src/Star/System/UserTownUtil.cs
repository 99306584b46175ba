/*
 * Converts server town data into client objects and maintains the shared owned-building list.
 * GetDataChunk parses the grid JSON into a DataChunk. BuildTownBuildList and BuildTownDebugCode
 * then decode that chunk's byte payload as UTF-8 JSON into either a Build or a DebugPlay object,
 * so GetDataChunk must run first. ClearTownObjData and AddTownObjData reset and fill
 * UserTownObjDatas, the list that the drop lookups search.
 */
using System.Text;
using UnityEngine;

namespace Star
{
	//============================================================
	// <T>タウン情報のユーティリティ</T>
	//============================================================
	public partial class UserTownUtil
	{
		//----------------------------------------------------
		// <T>サーバーのgridData (DataChunkのJSON) を戻します</T>
		//----------------------------------------------------
		public static TownServerForm.DataChunk GetDataChunk(string fgriddata)
		{
			return JsonUtility.FromJson<TownServerForm.DataChunk>(fgriddata);
		}

		// チャンクのデータ (UTF-8のJSON) を建築テーブルに戻す
		public static TownServerForm.Build BuildTownBuildList(TownServerForm.DataChunk pchunk)
		{
			// m_Data holds raw bytes. They are turned into text before JsonUtility maps JSON
			// fields onto the Build fields by name.
			return JsonUtility.FromJson<TownServerForm.Build>(Encoding.UTF8.GetString(pchunk.m_Data));
		}

		/// <summary>
		/// Uses the same payload decoding as BuildTownBuildList, but reads it as a DebugPlay. The
		/// caller decides which shape a chunk holds.
		/// </summary>
		public static TownServerForm.DebugPlay BuildTownDebugCode(TownServerForm.DataChunk pchunk)
		{
			return JsonUtility.FromJson<TownServerForm.DebugPlay>(Encoding.UTF8.GetString(pchunk.m_Data));
		}

		/// <summary>
		/// Copies the arguments into a new record without checking them.
		/// </summary>
		public static UserTownData.BuildObjectData CreateUserTownBuildData(long fmngid, int fbuildpoint, int fobjid, bool fopen, long fbuildingms, long factiontime)
		{
			UserTownData.BuildObjectData pdata = new UserTownData.BuildObjectData();
			pdata.m_ManageID = fmngid;
			pdata.m_BuildPointIndex = fbuildpoint;
			pdata.m_ObjID = fobjid;
			pdata.m_IsOpen = fopen;
			pdata.m_BuildingMs = fbuildingms;
			pdata.m_ActionTime = factiontime;
			return pdata;
		}

		public static void ClearTownObjData()
		{
			// After this, the drop lookups return false until AddTownObjData adds buildings again.
			GameSystem.Inst.UserDataMng.UserTownObjDatas.Clear();
		}

		public static void AddTownObjData(UserTownObjectData pdata)
		{
			// Adds no duplicate check on manage ID. A lookup by manage ID finds the earliest entry
			// added.
			GameSystem.Inst.UserDataMng.UserTownObjDatas.Add(pdata);
		}
	}
}
