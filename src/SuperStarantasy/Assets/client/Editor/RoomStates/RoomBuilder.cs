using Galvitia;
using UnityEngine;

namespace Star
{
    /// <summary>
    /// 部屋の配置物を置く. 自分の部屋はユーザーデータから、フレンドの部屋はサーバー (room/get) から.
    /// 配置物は名前の付いたオブジェクトとしてルームの下に並べる (描画は無い).
    /// </summary>
    public class RoomBuilder
    {
        private RoomMain m_Owner;
        private bool m_IsPreparing;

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
            WWWComUtil.SetFriendRoomPlacementKey(m_Owner.PlayerID, response.playerRooms);
            Build(m_Owner.PlayerID);
        }

        // 表示する部屋の配置物 (背景・壁・床以外) を置く
        private void Build(long playerID)
        {
            Transform room = new GameObject("Room").transform;
            room.SetParent(m_Owner.transform, false);
            UserRoomData activeRoom = GameSystem.Inst.UserDataMng.UserRoomListData.GetPlayerActiveRoom(playerID);
            if (activeRoom == null)
            {   // 部屋が無い: 何も置かない
                m_IsPreparing = false;
                return;
            }
            foreach (UserRoomData.PlacementData placement in activeRoom.Placements)
            {
                if (placement.m_RoomNo != -1)
                {
                    new GameObject(RoomObjectListUtil.GetAccessKeyToObjectParam(placement.m_ObjectID).m_Name).transform.SetParent(room, false);
                }
            }
            m_IsPreparing = false;
        }
    }
}
