using System.Linq;
using Xunit;

namespace Star.Tests
{
	// The town, room and field data getall hands to WWWComUtil at sign-in (the seed's playerTowns, playerTownFacilities,
	// playerRoomObjects, playerRooms and playerFieldPartyMembers).
	public class RoomDataTests : GameTest
	{
		/// <summary>
		/// Shorthand for the game's user data manager, which these tests read from after sign-in.
		/// </summary>
		private static UserDataManager Udm { get { return Game.UserDataMng; } }

		/// <summary>
		/// The active room of the signed-in player; null when sign-in gave no rooms.
		/// </summary>
		private static UserRoomData ActiveRoom { get { return Udm.UserRoomListData.GetPlayerActiveRoom(Udm.UserData.ID); } }

		[Fact]
		public void SignIn_FillsTheActiveRoom_KeepsBackgroundWallFloorOffIt_AndFillsObjectsTownAndFieldParty()
		{
			Assert.True(Host.Program.Boot());

			// 背景・壁・床は部屋に置かず (-1) その家具のカテゴリ内IDを持つ; 他はサーバーの家具ID.
			Assert.Equal(1, ActiveRoom.MngID);
			// Each entry is manage ID : room number : object ID, for the six seed placements in
			// order.
			Assert.Equal(new[] { "1:-1:1", "2:-1:1", "3:-1:1", "4:0:1", "5:0:1001", "6:0:3001" },
				ActiveRoom.Placements.Select(p => p.m_ManageID + ":" + p.m_RoomNo + ":" + p.m_ObjectID));
			Assert.Equal(CharacterDefine.eDir.R, ActiveRoom.Placements[4].m_Dir);

			// 同じ家具 (ベッド 3001) は1つにまとまり、置いていない1個が残る.
			UserRoomObjectData bed = UserRoomUtil.GetAccessIDToUserRoomObjData(3001);
			Assert.Equal(new[] { eRoomObjectCategory.Background, eRoomObjectCategory.Wall, eRoomObjectCategory.Floor, eRoomObjectCategory.Desk, eRoomObjectCategory.Chair, eRoomObjectCategory.Bedding, eRoomObjectCategory.Desk },
				Udm.UserRoomObjDatas.Select(d => d.ObjCategory));
			// Bed 3001 has two links in one grouped entry, and one of them is not placed.
			Assert.Equal(new[] { 2, 1 }, new[] { bed.m_Links.Count, bed.RemainNum });
			// Six objects are placed and two are stored: the remaining bed and one desk.
			Assert.Equal(new[] { 6, 2 }, new[] { UserRoomUtil.GetUserRoomObjPlacementNum(), UserRoomUtil.GetUserRoomObjRemainNum() });

			UserTownData.BuildObjectData build = Assert.Single(Udm.UserTownData.BuildObjectDatas);
			Assert.Equal(new[] { 1L, 1L, 1L }, new[] { Udm.UserTownData.MngID, build.m_ManageID, (long)build.m_ObjID });
			// Sign-in gives one town, one building with manage ID 1 and object 1, and one town
			// object at level 1.
			Assert.Equal(1, Assert.Single(Udm.UserTownObjDatas).m_Lv);

			// Field party entries 1 and 2 exist; 3 does not.
			Assert.True(Udm.UserFieldChara.IsEntryFldChara(1) && Udm.UserFieldChara.IsEntryFldChara(2));
			Assert.False(Udm.UserFieldChara.IsEntryFldChara(3));
		}

		[Fact]
		public void RoomPlacement_FloorZeroGivesOne_NoRoomsGivesOne()
		{
			Assert.True(Host.Program.Boot());
			// A single room with floor 0 and no arrangement.
			var room = new WWWTypes.PlayerRoom { managedRoomId = 5, floorId = 0, groupId = 1, arrangeData = new WWWTypes.PlayerRoomArrangement[0] };

			// One room returns 0, and floor 0 is stored as floor 1.
			Assert.Equal(0, WWWComUtil.SetRoomPlacementKey(new[] { room }, true));
			Assert.Equal(new[] { 5L, 1L }, new[] { ActiveRoom.MngID, ActiveRoom.FloorID });

			// An empty room list returns 1 and leaves no active room.
			Assert.Equal(1, WWWComUtil.SetRoomPlacementKey(new WWWTypes.PlayerRoom[0], true));
			Assert.Null(ActiveRoom);
		}
	}
}
