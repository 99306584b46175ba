/*
 * Describes room layouts and owned furniture. UserRoomData is one room with its placements.
 * UserRoomListData holds the rooms of several players, and each player's displayed room is the one
 * with IsActive set. UserRoomObjectData groups the management IDs of one furniture kind as
 * ManageLinks, and a link is locked while placed. Syncing with a server list runs ClrToListUpUse,
 * then SetListUpToUse for each listed ID, then ReleaseListUpNoUse.
 */
using System.Collections.Generic;

namespace Star
{
	//============================================================
	// <T>部屋 1つの配置情報</T>
	//============================================================
	public class UserRoomData
	{
		//----------------------------------------------------
		// <T>配置物 1件</T>
		//----------------------------------------------------
		public class PlacementData
		{
			public int m_X;
			public int m_Y;
			public CharacterDefine.eDir m_Dir;
			public long m_ManageID;					// 家具の管理ID
			public int m_RoomNo;					// 置く部屋 (-1:部屋に置かない背景・壁・床)
			public int m_ObjectID;					// 家具ID

			public PlacementData(int fx, int fy, CharacterDefine.eDir fdir, long fmngid, int froomno, int fobjid)
			{
				m_X = fx;
				m_Y = fy;
				m_Dir = fdir;
				m_ManageID = fmngid;
				m_RoomNo = froomno;
				m_ObjectID = fobjid;
			}
		}

		public long MngID { get; set; }				// 部屋の管理ID
		public long PlayerID { get; set; }			// 部屋の持ち主
		public int FloorID { get; set; }
		public int GroupID { get; set; }
		public bool IsActive { get; set; }			// 表示する部屋
		/// <summary>
		/// Only the constructor replaces the list. ClearPlacements and AddPlacement change it in
		/// place, so references held elsewhere stay valid.
		/// </summary>
		public List<PlacementData> Placements { get; private set; }

		public UserRoomData()
		{
			Placements = new List<PlacementData>();
		}

		public void ClearPlacements()
		{
			Placements.Clear();
		}

		public void AddPlacement(PlacementData pdata)
		{
			Placements.Add(pdata);
		}
	}

	//============================================================
	// <T>プレイヤーごとの部屋のリスト (自分とフレンド)</T>
	//============================================================
	public class UserRoomListData
	{
		public List<UserRoomData> RoomDatas { get; private set; }

		public UserRoomListData()
		{
			RoomDatas = new List<UserRoomData>();
		}

		//----------------------------------------------------
		// <T>部屋をプレイヤーのグループに登録します (登録済みならそのまま)</T>
		//----------------------------------------------------
		public void CheckEntryFloor(long fplayerid, int fgroupid, UserRoomData proom)
		{
			// Player and group are overwritten even when the room is already registered.
			proom.PlayerID = fplayerid;
			proom.GroupID = fgroupid;
			// Contains compares references, so a different object with the same MngID is added as
			// a second entry.
			if(!RoomDatas.Contains(proom)){
				RoomDatas.Add(proom);
			}
		}

		//----------------------------------------------------
		// <T>プレイヤーの表示する部屋を切り替えます</T>
		//----------------------------------------------------
		public void ChangePlayerFloorActive(long fplayerid, long fmngid)
		{
			foreach(UserRoomData proom in RoomDatas){
				if(proom.PlayerID == fplayerid){
					// Activates only the room with the matching MngID and clears IsActive on the
					// player's other rooms; other players' rooms are untouched. If fmngid matches
					// none of them, the player has no active room afterwards.
					proom.IsActive = (proom.MngID == fmngid);
				}
			}
		}

		// プレイヤーの表示する部屋 (無ければ null)
		public UserRoomData GetPlayerActiveRoom(long fplayerid)
		{
			// Returns the first active room when more than one is flagged.
			return RoomDatas.Find((UserRoomData r) => r.PlayerID == fplayerid && r.IsActive);
		}
	}

	//============================================================
	// <T>プレイヤーが持つ家具 1種 (同じ家具の管理IDをまとめる)</T>
	//============================================================
	public class UserRoomObjectData
	{
		//----------------------------------------------------
		// <T>家具 1個分の管理ID</T>
		//----------------------------------------------------
		public class ManageLink
		{
			public long m_ManageID;
			public bool m_Lock;						// 部屋に配置中
			public bool m_ListUp;					// サーバーのリストにある
		}

		public eRoomObjectCategory ObjCategory { get; private set; }
		public int ResourceID { get; private set; }	// カテゴリ内のID (RoomObjectListDB の m_ID)
		public int AccessID { get; private set; }	// サーバーの家具ID (roomObjectId)
		/// <summary>
		/// Each link is one physical piece of furniture, and RemainNum and the count helpers in
		/// UserRoomUtil are derived from this list.
		/// </summary>
		public List<ManageLink> m_Links = new List<ManageLink>();

		// 未配置の数
		public int RemainNum { get { return m_Links.FindAll((ManageLink l) => !l.m_Lock).Count; } }

		public UserRoomObjectData(eRoomObjectCategory fcategory, int fresourceid)
		{
			ObjCategory = fcategory;
			ResourceID = fresourceid;
		}

		public ManageLink GetLink(long fmngid)
		{
			return m_Links.Find((ManageLink l) => l.m_ManageID == fmngid);
		}

		//----------------------------------------------------
		// <T>サーバーの家具 1個を登録します</T>
		//----------------------------------------------------
		public void SetServerData(long fmngid, int faccessid)
		{
			// Overwritten on every call, so the group takes the access ID from the last call.
			AccessID = faccessid;
			if(GetLink(fmngid) == null){
				// A new link starts unlocked and counted as listed. An existing link is left
				// unchanged, including its m_ListUp flag.
				m_Links.Add(new ManageLink { m_ManageID = fmngid, m_ListUp = true });
			}
		}

		// 部屋に配置した家具を使用中にする
		public void LockLinkMngID(long fmngid)
		{
			ManageLink plink = GetLink(fmngid);
			// An unknown management ID is ignored.
			if(plink != null){
				plink.m_Lock = true;
			}
		}

		//----------------------------------------------------
		// <T>サーバーのリストとの照合 (Clr → SetListUp → Release)</T>
		//----------------------------------------------------
		public void ClrToListUpUse()
		{
			foreach(ManageLink plink in m_Links){
				plink.m_ListUp = false;
			}
		}

		public void SetListUpToUse(long fmngid)
		{
			ManageLink plink = GetLink(fmngid);
			if(plink != null){
				plink.m_ListUp = true;
			}
		}

		// リストに無かった家具を外す (1個も残らなければ false)
		public bool ReleaseListUpNoUse()
		{
			// For example, with links A, B and C and a server list of A and C, the sync removes B
			// and returns true. A link added by SetServerData after ClrToListUpUse is already
			// listed and survives.
			m_Links.RemoveAll((ManageLink l) => !l.m_ListUp);
			return m_Links.Count > 0;
		}
	}
}
