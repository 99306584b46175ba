// The server stand-in's room rules: a room set (the game's RoomServerForm.RoomData) stores a room's placements; room
// objects are bought for their price (RoomObjectListDB m_BuyAmount) and a stored one sold for its m_SellAmount.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Star.GameServer
{
	public partial class GameServer
	{
		public const int ROOM_OBJECT_LIMIT = 310;

		private void AddRoomRoutes()
		{
			m_Routes["room/set"] = RoomSet;
			m_Routes["room/object/buy"] = RoomObjectBuy;
			m_Routes["room/object/sell"] = RoomObjectSell;
		}

		// The room m_RoomID's placements become its background, wall and floor (m_BG, m_Wall, m_Floor; -1: none) and
		// m_Table's (m_ManageID at m_X, m_Y, m_Dir); each must be one of the player's objects, once.
		private static JObject RoomSet(JObject req, JObject p)
		{
			JObject room = Find(p["playerRooms"], "managedRoomId", (long?)req["m_RoomID"]);
			if (room == null) return Error(INVALID_PARAMETERS);
			IEnumerable<JToken> table = new[] { "m_BG", "m_Wall", "m_Floor" }.Where(k => ((long?)req[k] ?? -1) != -1)
				.Select(k => (JToken)new JObject { ["m_ManageID"] = req[k], ["m_X"] = 0, ["m_Y"] = 0, ["m_Dir"] = 0 }).Concat(req["m_Table"] ?? new JArray());
			var arrange = new JArray();
			foreach (JToken t in table) {
				JObject obj = Find(p["playerRoomObjects"], "managedRoomObjectId", (long?)t["m_ManageID"]);
				if (obj == null || Find(arrange, "managedRoomObjectId", (long)obj["managedRoomObjectId"]) != null) return Error(INVALID_PARAMETERS);
				arrange.Add(new JObject { ["managedRoomObjectId"] = obj["managedRoomObjectId"], ["roomObjectId"] = obj["roomObjectId"], ["roomNo"] = 0, ["x"] = t["m_X"], ["y"] = t["m_Y"], ["dir"] = t["m_Dir"] });
			}
			room["arrangeData"] = arrange;
			return Ok(new JObject());
		}

		// roomObjectId: a priced object, for its price, under a new managed id; the stored ones may not pass roomObjectLimit.
		private static JObject RoomObjectBuy(JObject req, JObject p)
		{
			JObject row = Find(Db("RoomObjectListDB"), "m_DBAccessID", (long?)req["roomObjectId"]);
			if (row == null || (int)row["m_BuyAmount"] <= 0) return Error(INVALID_PARAMETERS);
			JToken player = p["player"];
			if (Stored(p).Count >= (int)player["roomObjectLimit"]) return Error(ROOM_OBJECT_LIMIT);
			if ((long)player["gold"] < (int)row["m_BuyAmount"]) return Error(GOLD_IS_SHORT);
			player["gold"] = (long)player["gold"] - (int)row["m_BuyAmount"];
			var objs = (JArray)p["playerRoomObjects"];
			long id = objs.Select(o => (long)o["managedRoomObjectId"]).DefaultIfEmpty(0).Max() + 1;
			objs.Add(new JObject { ["managedRoomObjectId"] = id, ["roomObjectId"] = row["m_DBAccessID"] });
			return RoomObjects(p, id);
		}

		// roomObjectId: one stored (placed in no room) object of that kind goes, for its m_SellAmount.
		private static JObject RoomObjectSell(JObject req, JObject p)
		{
			JToken obj = Stored(p).LastOrDefault(o => (long)o["roomObjectId"] == ((long?)req["roomObjectId"] ?? -1));
			if (obj == null) return Error(INVALID_PARAMETERS);
			p["player"]["gold"] = (long)p["player"]["gold"] + (int)Find(Db("RoomObjectListDB"), "m_DBAccessID", (long)obj["roomObjectId"])["m_SellAmount"];
			obj.Remove();
			return RoomObjects(p, (long)obj["managedRoomObjectId"]);
		}

		// The player's objects placed in no room.
		private static List<JToken> Stored(JObject p)
		{
			var placed = p["playerRooms"].SelectMany(r => r["arrangeData"]).Select(a => (long)a["managedRoomObjectId"]).ToList();
			return p["playerRoomObjects"].Where(o => !placed.Contains((long)o["managedRoomObjectId"])).ToList();
		}

		private static JObject RoomObjects(JObject p, long id)
		{
			return Ok(new JObject { ["managedRoomObjectId"] = id, ["gold"] = p["player"]["gold"], ["playerRoomObjects"] = p["playerRoomObjects"].DeepClone() });
		}
	}
}
