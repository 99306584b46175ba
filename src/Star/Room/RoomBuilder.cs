/*
 * Keeps the placements of the room on screen and edits them. For the own room (owner PlayerID -1),
 * Prepare builds at once from user data; for another player's room it first loads and stores the
 * rooms through room/get. IsPreparing stays true until Build sets the active room, which the edit
 * methods rely on. Refresh rebuilds one named child per placed entry. One placement is held at a
 * time: HoldNew or HoldPlaced takes it, MoveHeld and FlipHeld change it in place, CanPlaceHeld
 * checks its cell, and ReleaseHeld keeps or undoes the change.
 */
using Galvitia;
using UnityEngine;

namespace Star
{
    /// <summary>
    /// 部屋の配置物を置く. 自分の部屋はユーザーデータから、フレンドの部屋はサーバー (room/get) から.
    /// 配置物は名前の付いたオブジェクトとしてルームの下に並べる (描画は無い). 編集では配置物を 1 つ持ち、マスを動かして置く.
    /// </summary>
    public class RoomBuilder
    {
        /// <summary>
        /// 8 x 8 gives 64 cells, which HoldNew scans row by row.
        /// </summary>
        public const int GRID_X = 8, GRID_Y = 8;    // 部屋のマス (配置物は 1 マスに 1 つ)

        private RoomMain m_Owner;
        private bool m_IsPreparing;
        private Transform m_Room;
        private UserRoomData m_ActiveRoom;                  // 表示している部屋
        private UserRoomData.PlacementData m_Held;          // 持っている配置物 (null:なし)
        private UserRoomData.PlacementData m_HeldFrom;      // 移動前 (新しく置くものは null)

        public UserRoomData.PlacementData Held { get { return m_Held; } }

        public RoomBuilder(RoomMain owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// 配置物の用意. 持ち主が自分でなければ (m_Owner.PlayerID != -1) サーバーから取得する
        /// </summary>
        public void Prepare(long playerID, bool isFirst)
        {
            m_IsPreparing = true;
            // The own room needs no request, so Build runs at once and IsPreparing is false again
            // when Prepare returns.
            if (m_Owner.PlayerID == -1)
            {
                Build(playerID);
                return;
            }
            RoomRequestTypes.Get param = new RoomRequestTypes.Get();
            param.playerId = playerID;
            NetworkQueueManager.Request(RoomRequest.Get(param, OnResponse_Get));
            GameSystem.Inst.ConnectingIcon.Open();
        }

        public bool IsPreparing()
        {
            return m_IsPreparing;
        }

        private void OnResponse_Get(MeigewwwParam wwwParam)
        {
            RoomResponseTypes.Get response = RoomResponse.Get(wwwParam);
            // A null reply means Parse already showed the transport error; nothing is built and
            // IsPreparing stays true.
            if (response == null)
            {
                return;
            }
            if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
            {
                // 部屋に入れないのでタウンへ戻る
                APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString(), () =>
                {
                    m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
                    m_Owner.SetNextState((int)eState.End);
                });
                return;
            }
            // Rooms are stored under the owner's PlayerID, the same ID that Build then looks up.
            WWWComUtil.SetFriendRoomPlacementKey(m_Owner.PlayerID, response.playerRooms);
            Build(m_Owner.PlayerID);
        }

        // 表示する部屋の配置物 (背景・壁・床以外) を置く
        private void Build(long playerID)
        {
            m_Room = new GameObject("Room").transform;
            m_Room.SetParent(m_Owner.transform, false);
            m_ActiveRoom = GameSystem.Inst.UserDataMng.UserRoomListData.GetPlayerActiveRoom(playerID);
            Refresh();
            m_IsPreparing = false;
        }

        // 配置物を並べ直す. 部屋が無ければ何も置かない
        private void Refresh()
        {
            // Unity's Destroy takes effect at the end of the frame, so removing children inside
            // this loop is allowed.
            foreach (Transform child in m_Room)
            {
                GameObject.Destroy(child.gameObject);
            }
            if (m_ActiveRoom == null)
            {
                return;
            }
            foreach (UserRoomData.PlacementData placement in m_ActiveRoom.Placements)
            {
                if (placement.m_RoomNo != -1)
                {
                    new GameObject(RoomObjectListUtil.GetAccessKeyToObjectParam(placement.m_ObjectID).m_Name).transform.SetParent(m_Room, false);
                }
            }
        }

        /// <summary>
        /// 部屋に置いてある配置物 (無ければ null)
        /// </summary>
        public UserRoomData.PlacementData GetPlacement(long mngID)
        {
            return m_ActiveRoom == null ? null : m_ActiveRoom.Placements.Find((UserRoomData.PlacementData p) => p.m_ManageID == mngID && p.m_RoomNo != -1);
        }

        // そのマスが部屋の中で、持っているもの以外が置かれていない
        private bool IsFreeCell(int x, int y)
        {
            // The held placement is skipped so it never blocks its own cell, and entries with room
            // number -1 occupy no cell. Example: x 8 fails the range check even when no entries
            // are placed.
            return x >= 0 && x < GRID_X && y >= 0 && y < GRID_Y
                && !m_ActiveRoom.Placements.Exists((UserRoomData.PlacementData p) => p != m_Held && p.m_RoomNo != -1 && p.m_X == x && p.m_Y == y);
        }

        /// <summary>
        /// 新しく置く配置物 (mngID -1:購入前) を最初の空きマスで持つ. 空きが無ければ false
        /// </summary>
        public bool HoldNew(long mngID, int accessID)
        {
            m_Held = null;
            // Cells are scanned row by row: i 10 gives x = 10 % 8 = 2 and y = 10 / 8 = 1. With no
            // active room the loop does not run, and false is returned with nothing held.
            for (int i = 0; m_ActiveRoom != null && i < GRID_X * GRID_Y; i++)
            {
                if (IsFreeCell(i % GRID_X, i / GRID_X))
                {
                    // New entries face left and have room number 0, so they count as placed and
                    // occupy a cell at once.
                    m_Held = new UserRoomData.PlacementData(i % GRID_X, i / GRID_X, CharacterDefine.eDir.L, mngID, 0, accessID);
                    m_HeldFrom = null;
                    // The entry joins the room list before it is placed, which is why a cancel
                    // must remove it again.
                    m_ActiveRoom.AddPlacement(m_Held);
                    Refresh();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 置いてある配置物を持つ (移動)
        /// </summary>
        public void HoldPlaced(UserRoomData.PlacementData placement)
        {
            m_Held = placement;
            // This is a copy rather than the same object. m_Held is edited in place while the copy
            // keeps the cell and direction to restore on cancel, and a non-null m_HeldFrom marks a
            // move.
            m_HeldFrom = new UserRoomData.PlacementData(placement.m_X, placement.m_Y, placement.m_Dir, placement.m_ManageID, placement.m_RoomNo, placement.m_ObjectID);
        }

        /// <summary>
        /// 持っている配置物をそのマスへ (ドラッグ)
        /// </summary>
        public void MoveHeld(int x, int y)
        {
            // There is no range check here: an out-of-grid cell is allowed while dragging, and
            // only CanPlaceHeld rejects it.
            if (m_Held != null)
            {
                m_Held.m_X = x;
                m_Held.m_Y = y;
            }
        }

        public void FlipHeld()
        {
            m_Held.m_Dir = m_Held.m_Dir == CharacterDefine.eDir.L ? CharacterDefine.eDir.R : CharacterDefine.eDir.L;
        }

        public bool CanPlaceHeld()
        {
            return m_Held != null && IsFreeCell(m_Held.m_X, m_Held.m_Y);
        }

        /// <summary>
        /// 持つのをやめる. 取消なら新しいものは部屋から外し、移動したものは元の場所へ
        /// </summary>
        public void ReleaseHeld(bool isCancel)
        {
            if (isCancel && m_Held != null)
            {
                // A null origin means HoldNew made the entry, so it is removed; otherwise the
                // moved entry goes back to its old cell and direction.
                if (m_HeldFrom == null)
                {
                    Remove(m_Held);
                }
                else
                {
                    m_Held.m_X = m_HeldFrom.m_X;
                    m_Held.m_Y = m_HeldFrom.m_Y;
                    m_Held.m_Dir = m_HeldFrom.m_Dir;
                }
            }
            m_Held = null;
        }

        /// <summary>
        /// 配置物を部屋から外す
        /// </summary>
        public void Remove(UserRoomData.PlacementData placement)
        {
            m_ActiveRoom.Placements.Remove(placement);
            Refresh();
        }

        /// <summary>
        /// サーバーに送る部屋の配置 (背景・壁・床は管理IDだけ)
        /// </summary>
        public RoomServerForm.RoomData GetRoomData()
        {
            RoomServerForm.RoomData data = new RoomServerForm.RoomData();
            // Each of the three slots stays -1 when no matching entry is found.
            data.m_BG = data.m_Wall = data.m_Floor = -1;
            data.m_RoomID = (int)m_ActiveRoom.MngID;
            data.m_Table = m_ActiveRoom.Placements.FindAll((UserRoomData.PlacementData p) => p.m_RoomNo != -1);
            foreach (UserRoomData.PlacementData placement in m_ActiveRoom.Placements)
            {
                UserRoomObjectData obj = UserRoomUtil.GetManageIDToUserRoomObjData(placement.m_ManageID);
                // Only unplaced entries with known object data fill the slots; if two share a
                // category, the later one in the list wins.
                if (placement.m_RoomNo == -1 && obj != null)
                {
                    switch (obj.ObjCategory)
                    {
                        case eRoomObjectCategory.Background: data.m_BG = placement.m_ManageID; break;
                        case eRoomObjectCategory.Wall: data.m_Wall = placement.m_ManageID; break;
                        case eRoomObjectCategory.Floor: data.m_Floor = placement.m_ManageID; break;
                    }
                }
            }
            return data;
        }
    }
}
