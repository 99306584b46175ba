/*
 * Keeps a schedule-name table as one shared static resource and rolls item drops for a character's
 * scheduled activity against it. DatabaseSetUp loads the asset once, and IsSetUp reports when
 * loading has finished. Lookups and drop rolls read ms_ScheduleNameDB.m_DB, so they need that load
 * first. DatabaseRelease clears the table. A drop roll makes two draws from 0–99: first whether
 * the entry drops at all, then which result slot it gives.
 */
using UnityEngine;
using System;

namespace Star
{
    public class ScheduleNameUtil
    { 
		//-------------URESデータベース化---------------------------------
		public class ScheduleNameData : IDataBaseResource
		{
			public ScheduleNameDB	m_DB;

			/// <summary>
			/// The as cast leaves m_DB null if the loaded object is not a ScheduleNameDB.
			/// </summary>
			public override void SetUpResource(UnityEngine.Object pdataobj)	{	m_DB = pdataobj as ScheduleNameDB;	}
		}
		public static ScheduleNameData ms_ScheduleNameDB;
		public static void DatabaseSetUp()
		{
			// Repeated setup calls start only one load.
			if(ms_ScheduleNameDB == null){
				ms_ScheduleNameDB = new ScheduleNameData();
				ms_ScheduleNameDB.LoadResInManager("Prefab/FldDB/ScheduleName", ".asset");
			}
		}
		public static bool IsSetUp()
		{
			// ms_ScheduleNameDB is null until DatabaseSetUp runs.
			return ms_ScheduleNameDB.m_Active;
		}
		public static ScheduleNameDB_Param GetScheduleNameTag(int fkeyid)
		{
			int i;
			// When no ID matches, the first entry is returned instead of null.
			ScheduleNameDB_Param pconv = ms_ScheduleNameDB.m_DB.m_Params[0];
			for(i=0; i<ms_ScheduleNameDB.m_DB.m_Params.Length; i++){
				if(ms_ScheduleNameDB.m_DB.m_Params[i].m_ID == fkeyid){
					pconv = ms_ScheduleNameDB.m_DB.m_Params[i];
					break;
				}
			}
			return(pconv);
		}
		public static ScheduleNameDB GetScheduleDataBase()
		{
			return(ms_ScheduleNameDB.m_DB);
		}

		public static void DatabaseRelease()
		{
			if(ms_ScheduleNameDB != null){
				ms_ScheduleNameDB.Release();
				ms_ScheduleNameDB.m_DB = null;
			}
			// Clearing the static lets a later DatabaseSetUp load the table again.
			ms_ScheduleNameDB = null;
		}
		//行動予定に対するドロップ計算
		public static void CalcScheduleTagToDropItemKey(UserFieldCharaData.RoomInCharaData pchara, int fscheduletagid, int fscheduletagtime, 
												int fcharaid, eTownMoveState fupmove)
		{
			int i,j,k;
			int ptableno = -1;
			int pdrop;
			// Only TargetMove (full rate) and NearmissMove (half rate) give a positive factor; any
			// other state rolls nothing.
			float fupval = -1.0f;
			if(fupmove == eTownMoveState.TargetMove){
				fupval = 1.0f;
			}else
			if(fupmove == eTownMoveState.NearmissMove){
				fupval = 0.5f;
			}
			if(fupval > 0.0f){
				pdrop = UnityEngine.Random.Range(0,100);
				//ドロップ抽選
				for(i=0; i<ms_ScheduleNameDB.m_DB.m_Params.Length; i++){
					if(ms_ScheduleNameDB.m_DB.m_Params[i].m_ID == fscheduletagid){
						// Example: a rate of 40 on a near miss becomes 20, so a roll of 15 drops
						// (15−20=−5) and a roll of 30 does not.
						pdrop -= (int)(ms_ScheduleNameDB.m_DB.m_Params[i].m_DropMakeWakeUp * fupval);
						if(pdrop <= 0){	ptableno = i;	}
						break;
					}
				}
				if(ptableno >= 0){
					//ドロップ品種類抽選
					pdrop = UnityEngine.Random.Range(0,100);
					// The loop bound is the shorter of the two arrays, so both stay in range.
					k = ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_DropResultNo.Length;
					if(k > ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_DropWakeUp.Length){
						k = ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_DropWakeUp.Length;
					}
					for(j=0;j<k; j++){
						// The weights are used cumulatively: with weights 50,30,20 and a roll of
						// 60, slot 0 leaves 10 and slot 1 reaches −20, so slot 1 is picked.
						pdrop -= ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_DropWakeUp[j];
						if(pdrop <= 0){
							//抽選結果の種類再構成
							switch((eXlsDropCalcType)ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_Flags){
							case eXlsDropCalcType.normal:
								pchara.SetScheduleDropKey(ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_DropResultNo[j], 1.0f);
								break;
							case eXlsDropCalcType.chara:
								int ptableid = ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_DropResultNo[j];
								// The character's drop key is added as an offset to the slot's
								// base table number.
								ptableid += UserCharaUtil.GetCharaIDToNameParam(fcharaid).m_DropItemKey;
								UserScheduleData.DropState ppstate = UserTownUtil.GetFieldDropItems(ptableid);
								if(ppstate != null){
									if(ppstate.m_Category == eXlsDropItemType.MoneyStart){
										FieldObjDropItem.DropItemInfo ppwork = new FieldObjDropItem.DropItemInfo();
										if(UserTownUtil.FindTownBuildToDropItemState(ref ppwork, eTownObjectCategory.Money) == true){
											ppwork.CalcTimeToUp(fscheduletagtime);
											// A money building shifts the ID by its table ID and
											// scales the amount by m_CalcNum/3. Without one, the
											// amount is a third.
											pchara.SetScheduleDropKey(ptableid + ppwork.m_TableID, (1.0f / 3.0f) * ppwork.m_CalcNum);
										}else{
											pchara.SetScheduleDropKey(ptableid, (1.0f / 3.0f));
										}
									}else{
										pchara.SetScheduleDropKey(ptableid, 1.0f);
									}
								}
								break;
							case eXlsDropCalcType.build:
								FieldObjDropItem.DropItemInfo ppbuildstate = new FieldObjDropItem.DropItemInfo();
								// Uses the character's own town building, and drops nothing if it
								// has no drop state.
								if(UserTownUtil.CalcTownBuildToDropItemState(ref ppbuildstate, pchara.TownBuildManageID) == true){
									ppbuildstate.CalcTimeToUp(fscheduletagtime);
									//収益時間にて収益をアップ
									int pbaseid = ms_ScheduleNameDB.m_DB.m_Params[ptableno].m_DropResultNo[j];		//ベースとなるテーブル番号
									pchara.SetScheduleDropKey(pbaseid + ppbuildstate.m_TableID, 1.0f);
								}
								break;
							}
							break;
						}
					}
				}
			}
		}
    }
}
