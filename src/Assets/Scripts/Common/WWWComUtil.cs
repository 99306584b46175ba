/*
 * Copies server responses into the user data held by GameSystem.Inst.UserDataMng: town builds,
 * town facilities, room placements for the player or a friend, owned room objects, and field party
 * characters. Each method can clear its target store first, then walks the server array and
 * creates or updates local records. Player room placements look up each placed object by manage
 * ID, so background handling works only for objects SetRoomObjectList has already stored. Town
 * build times take a facility's local action time when one exists in UserTownObjDatas.
 */
using UnityEngine;

namespace Star
{
	//============================================================
	// <T>WWWSystem用通信処理ユーティリティ</T>
	//============================================================
	public class WWWComUtil
	{
		//----------------------------------------------------
		// <T>PUSH通知で来たTown情報を登録します</T>
		// PLIST - 情報配列
		// FDATACLEAR - パラメータ初期化
		//----------------------------------------------------
		public static void SetTownBuildListKey( WWWTypes.PlayerTown[] plist,bool fdataclear )
		{
			int i,j;
			UserTownData dp;
			TownServerForm.Build bdp;
			TownServerForm.DebugPlay dpp;
			UserTownData.BuildObjectData bof;
			TownServerForm.DataChunk dcp;
			long tsl;
			dp = GameSystem.Inst.
			UserDataMng.UserTownData;
			// Clears with -1 here; each build chunk below also clears by its own managedTownId
			// before re-adding.
			if(fdataclear != false){
				dp.ClearData(-1,0);
			}

			if(plist.Length > 0){
				//======================================================================
				// ビルドデータをハッシュテーブルに登録
				// 
				// デバッグ情報もセットする 開発中の機能なので仕方なくこの処理に
				// ビルド情報の流れでデバッグ用情報を送っている
				//======================================================================
				for( j = 0;j < plist.Length;j++ ){
					// Each entry's gridData is decoded into a chunk, and m_DataType picks the
					// branch; any other type leaves the town data unchanged.
					dcp = UserTownUtil.GetDataChunk( plist[j].gridData );
					if(dcp.m_DataType == (int)TownServerForm.eDataType.Build){
						//-----------------------------------
						// ビルド
						//-----------------------------------
						bdp = UserTownUtil.BuildTownBuildList( dcp );
						//-----------------------------------
						// 初期化
						//-----------------------------------
						dp.ClearData(plist[j].managedTownId,0);
						for( i = 0; i < bdp.m_Table.Count;i++ ){
							//-----------------------------------
							// 完成時刻の保存
							//-----------------------------------
							tsl = bdp.m_Table[i].m_ActionTime;
							// The server action time is the default, but a facility with the same
							// manage ID overrides it and the first match wins; the search is
							// linear, so n builds against m facilities costs up to n*m checks.
							for(int k = 0;k < GameSystem.Inst.UserDataMng.UserTownObjDatas.Count;k++){
								if(bdp.m_Table[i].m_ManageID == GameSystem.Inst.UserDataMng.UserTownObjDatas[k].m_ManageID){
									tsl = GameSystem.Inst.UserDataMng.UserTownObjDatas[k].ActionTime;
									break;
								}
							}
							//-----------------------------------
							// 情報作成
							//-----------------------------------
							bof = UserTownUtil.CreateUserTownBuildData(
								bdp.m_Table[i].m_ManageID,
								bdp.m_Table[i].m_BuildPointIndex,
								bdp.m_Table[i].m_ObjID,
								bdp.m_Table[i].m_IsOpen,
								bdp.m_Table[i].m_BuildingMs,
								tsl);
							//-----------------------------------
							// 追加
							//-----------------------------------
							dp.AddBuildObjectData(bof);
						}
						
					}else if(dcp.m_DataType == (int)TownServerForm.eDataType.DebugPlay){
						//-----------------------------------
						// デバッグプログラム記録
						//-----------------------------------
						dpp = UserTownUtil.BuildTownDebugCode( dcp );

						// Level and DebugMngID change only when the debug flag is set.
						if(dpp.m_DebugPlay != false){
							dp.Level = dpp.m_Level;
							dp.DebugMngID = plist[j].managedTownId;
						}
					}
				}
			}
		}

		//----------------------------------------------------
		// <T>Town設備情報の取得</T>
		//----------------------------------------------------
		public static void SetTownObjectListKey( WWWTypes.PlayerTownFacility[] plist,bool fdataclear )
		{
			int i;
			UserTownObjectData dp;
			if(fdataclear != false){
				// With the clear flag, earlier facilities are removed, so the list below replaces
				// them instead of adding to them.
				UserTownUtil.ClearTownObjData();
			}
			//======================================================================
			// Houseデータの表示を行う場合は true にする
			//======================================================================
			if(plist.Length > 0){
				// SetConnect(true) runs only for a non-empty list, so an empty response leaves the
				// previous connect state as it was.
				UserTownObjectData.SetConnect(true);
			}
			for( i = 0;i < plist.Length;i++ ){
				// Adds one new record per entry with no duplicate check, so calling this without
				// clearing can add the same facility twice.
				dp = new UserTownObjectData( ref plist[i] );
				UserTownUtil.AddTownObjData( dp );
			}
		}

		//----------------------------------------------------
		// <T>PUSH通知で来たRoom情報を登録します</T>
		// PLIST - 情報配列
		// FDATACLEAR - パラメータ初期化
		//----------------------------------------------------
		public static int SetRoomPlacementKey( WWWTypes.PlayerRoom[] plist,bool fdataclear )
		{
			// Returns 1 when the server sent no rooms and 0 otherwise; an empty list changes
			// nothing except the optional clear.
			int ret = 0;
			int i,j;
			UserRoomData dp;
			UserRoomObjectData lpp;
			UserRoomData.PlacementData lp;
			if(fdataclear != false){
				UserRoomUtil.ClearRoomData();
			}
			if(plist.Length == 0){
				ret = 1;
			}else{
				for( j = 0;j < plist.Length;j++ ){
					// Reuses local room data with the same manage ID or creates new data;
					// placements are cleared either way, so the server list replaces them.
					dp = UserRoomUtil.GetManageIDToUserRoomData( plist[j].managedRoomId );
					if(dp == null){
						dp = new UserRoomData();
						dp.MngID = plist[j].managedRoomId;
					}
					dp.ClearPlacements();
					dp.PlayerID = GameSystem.Inst.
					UserDataMng.UserData.ID;
					dp.FloorID  = plist[j].floorId;
					// A floor ID of zero or below is treated as floor 1.
					if(dp.FloorID <= 0){
						dp.FloorID  = 1;
					}
					//----------------------------------------------------
					// 配置物
					//----------------------------------------------------
					for( i = 0;i < plist[j].arrangeData.Length;i++ ){
						//----------------------------------------------------
						// 専用背景処理 2011/08/03
						//----------------------------------------------------
						lp = new UserRoomData.PlacementData( plist[j].arrangeData[i].x,
																									  plist[j].arrangeData[i].y,
																									  (CharacterDefine.eDir)plist[j].arrangeData[i].dir,
																									  plist[j].arrangeData[i].managedRoomObjectId,
																									  plist[j].arrangeData[i].roomNo,
																									  plist[j].arrangeData[i].roomObjectId);
						
						// For background, wall or floor objects, the placement gets room number -1
						// and the local ResourceID as its object ID. Other placements keep the
						// server values. If no local record matches the manage ID, the placement
						// is added unchanged and no link is locked.
						lpp = UserRoomUtil.GetManageIDToUserRoomObjData( plist[j].arrangeData[i].managedRoomObjectId );
						if(lpp != null){
							if((lpp.ObjCategory == eRoomObjectCategory.Background)
							|| (lpp.ObjCategory == eRoomObjectCategory.Wall)
							|| (lpp.ObjCategory == eRoomObjectCategory.Floor)){
								// 専用背景は部屋に配置しない
								lp.m_RoomNo = -1;
								lp.m_ObjectID = lpp.ResourceID;
							}
							// Locks the object record to this placement's manage ID for every
							// matched object, not just backgrounds.
							lpp.LockLinkMngID( plist[j].arrangeData[i].managedRoomObjectId );
						}
						dp.AddPlacement( lp );
					}
					// Registers each room under the player ID and the room's groupId.
					GameSystem.Inst.UserDataMng.UserRoomListData.CheckEntryFloor( GameSystem.Inst.
					UserDataMng.UserData.ID
					 , plist[j].groupId , dp );
				}
				// The first room in the response becomes the active floor, so the server's order
				// decides which floor is shown.
				GameSystem.Inst.UserDataMng.UserRoomListData.ChangePlayerFloorActive( GameSystem.Inst.
				UserDataMng.UserData.ID
				 , plist[0].managedRoomId );
			}
			return ret;
		}

		//----------------------------------------------------
		// <T>PUSH通知で来たフレンド用Room情報を登録します</T>
		// FPLAYERID - フレンドのプレイヤーID
		// PLIST - 情報配列
		//----------------------------------------------------
		public static void SetFriendRoomPlacementKey( long fplayerid,WWWTypes.PlayerRoom[] plist )
		{
			// Follows SetRoomPlacementKey but for the given player ID: nothing is cleared first,
			// nothing is returned, and the sent object ID is always kept.
			int i,j;
			UserRoomData dp;
			if(plist.Length > 0){
				for( j = 0;j < plist.Length;j++ ){
					dp = UserRoomUtil.GetManageIDToUserRoomData( plist[j].managedRoomId );
					if(dp == null){
						dp = new UserRoomData();
						dp.MngID = plist[j].managedRoomId;
					}
					dp.ClearPlacements();
					dp.PlayerID = fplayerid;
					dp.FloorID  = plist[j].floorId;
					if(dp.FloorID <= 0){
						dp.FloorID  = 1;
					}
					//----------------------------------------------------
					// 配置物
					//----------------------------------------------------
					for( i = 0;i < plist[j].arrangeData.Length;i++ ){
						//----------------------------------------------------
						// 専用背景処理 2011/08/03
						//----------------------------------------------------
						UserRoomData.PlacementData lp = new UserRoomData.PlacementData( plist[j].arrangeData[i].x,
																									  plist[j].arrangeData[i].y,
																									  (CharacterDefine.eDir)plist[j].arrangeData[i].dir,
																									  plist[j].arrangeData[i].managedRoomObjectId,
																									  plist[j].arrangeData[i].roomNo,
																									  plist[j].arrangeData[i].roomObjectId);
						
						// The category comes from the master list by roomObjectId rather than from
						// local object records; the lookup can run up to three times per object.
						if((RoomObjectListUtil.GetIDToCategory( plist[j].arrangeData[i].roomObjectId ) == eRoomObjectCategory.Background)||
							(RoomObjectListUtil.GetIDToCategory( plist[j].arrangeData[i].roomObjectId ) == eRoomObjectCategory.Wall)||
							(RoomObjectListUtil.GetIDToCategory( plist[j].arrangeData[i].roomObjectId ) == eRoomObjectCategory.Floor)){
							// 専用背景は部屋に配置しない
							lp.m_RoomNo = -1;
						}
						dp.AddPlacement( lp );
					}
					GameSystem.Inst.UserDataMng.UserRoomListData.CheckEntryFloor( fplayerid, plist[j].groupId , dp );
				}
				GameSystem.Inst.UserDataMng.UserRoomListData.ChangePlayerFloorActive( fplayerid , plist[0].managedRoomId );
			}
		}
		
		//----------------------------------------------------
		// <T>Townで使用しているアイテム情報を取得します</T>
		// PSETUPLIST - レコードリスト 
		// FDATACLEAR - 初期化指定
		//----------------------------------------------------
		public static void SetRoomObjectList( WWWTypes.PlayerRoomObject[] psetuplist,bool fdataclear,bool fsetupmerge = false  )
		{
			//============================================================
			// <T>プレイヤーが保持している部屋アイテム情報</T>
			// プレイヤーのアイテム情報を入力
			//============================================================
			if(fdataclear != false){
				// With the clear flag, all local room object records are dropped before the list
				// is applied.
				UserRoomUtil.ClearRoomObjData();
			}
			int i,len;
			UserDataManager dp = GameSystem.Inst.UserDataMng;
			UserRoomObjectData dpp;
			RoomObjectListDB_Param data;
			dpp = null;
			// Without merge, entries are matched by roomObjectId, so several server entries with
			// the same roomObjectId update one record, and each SetServerData call gets that
			// entry's manage ID.
			if(fsetupmerge == false){
				len = psetuplist.Length;
				for( i = (0);i < len;i++ ){
					dpp = UserRoomUtil.GetAccessIDToUserRoomObjData(
						psetuplist[i].roomObjectId
						);
					// 未登録のものは新しく作成して登録する
					if(dpp == null){
						data = RoomObjectListUtil.GetAccessKeyToObjectParam(psetuplist[i].roomObjectId);
						// New records take their category and ID from the master param found by
						// roomObjectId.
						dpp = new UserRoomObjectData((eRoomObjectCategory)(data.m_Category),data.m_ID);
						dp.UserRoomObjDatas.Add(dpp);
					}
					dpp.SetServerData(
						psetuplist[i].managedRoomObjectId ,
						psetuplist[i].roomObjectId
						);
				}
			}else{
				// Merge marks every local record unused, marks each one the server still lists,
				// then removes those left unused.
				len = dp.UserRoomObjDatas.Count;
				for( i = (0);i < len;i++ ){
					dp.UserRoomObjDatas[i].ClrToListUpUse();
				}
				
				len = psetuplist.Length;
				for( i = (0);i < len;i++){
					dpp = UserRoomUtil.GetManageIDToUserRoomObjData(
						psetuplist[i].managedRoomObjectId
						);
					// 同じ家具があればそこに登録する
					if(dpp == null && (dpp = UserRoomUtil.GetAccessIDToUserRoomObjData(psetuplist[i].roomObjectId)) != null){
						dpp.SetServerData(psetuplist[i].managedRoomObjectId, psetuplist[i].roomObjectId);
					}
					// 未登録のものは新しく作成して登録する
					if(dpp == null){
						data = RoomObjectListUtil.GetAccessKeyToObjectParam(psetuplist[i].roomObjectId);
						dpp = new UserRoomObjectData((eRoomObjectCategory)(data.m_Category),data.m_ID);
						dp.UserRoomObjDatas.Add(dpp);
						dpp.SetServerData(
							psetuplist[i].managedRoomObjectId ,
							psetuplist[i].roomObjectId
							);
					}
					// Runs for each entry, whether it was found or newly created, so a record
					// survives the removal pass below.
					dpp.SetListUpToUse( psetuplist[i].managedRoomObjectId );
				}
				len = dp.UserRoomObjDatas.Count;
				// Goes backward so RemoveAt never shifts unchecked items; e.g. removing index 3 of
				// 5 leaves indexes 0 to 2 still to check.
				for( i = (len-1);i >= 0;i-- ){
					if(dp.UserRoomObjDatas[i].ReleaseListUpNoUse() == false){
						// サーバから外されたもの
						dp.UserRoomObjDatas.RemoveAt(i);
					}
				}
			}
		}
		
		//----------------------------------------------------
		// <T>PUSH通知で来たFieldParty情報を登録します</T>
		// PLIST - 情報配列
		// FDATACLEAR - パラメータ初期化
		//----------------------------------------------------
		public static void SetFieldPartyListKey( WWWTypes.PlayerFieldPartyMember[] plist,bool fdataclear )
		{
			int i;
			UserFieldCharaData fdp;
			fdp = GameSystem.Inst.
			UserDataMng.UserFieldChara;
			if(fdataclear != false){
				// With the clear flag, characters are cleared with -1 and the manage ID is reset
				// through UpManageID(1).
				fdp.ClearAll(-1);
				fdp.UpManageID(1);
			}
			if(plist.Length != 0){
				for( i = 0;i < plist.Length;i++ ){
					// Skips characters whose managedCharacterId is already entered, so repeated
					// entries or pushes add each one only once.
					if(!fdp.IsEntryFldChara(plist[i].managedCharacterId)){
						fdp.AddRoomInChara(plist[i]);
					}
				}
			}
		}
	}
}
