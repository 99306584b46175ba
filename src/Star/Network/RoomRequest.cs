/*
 * Request builders and response parsers for the room endpoints. Each builder serializes its
 * parameter with JsonUtility into a MeigewwwParam for one path, and each parser hands the param to
 * ResponseCommon.Parse. RoomBuilder uses Get to load another player's rooms. RoomState_Main sends
 * Set after each placement change and uses the shared RoomObject types for both buying and
 * selling.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class RoomRequestTypes
	{
		public class Get
		{
			/// <summary>
			/// Owner whose rooms are requested; RoomBuilder.Prepare sends this only for another
			/// player's room.
			/// </summary>
			public long playerId;
		}

		// 部屋オブジェクトの購入・売却 (roomObjectId: その家具).
		public class RoomObject
		{
			public int roomObjectId;
		}
	}

	public static class RoomResponseTypes
	{
		public class Get : CommonResponse
		{
			/// <summary>
			/// Stored per player by WWWComUtil.SetFriendRoomPlacementKey before the room is built.
			/// </summary>
			public WWWTypes.PlayerRoom[] playerRooms;
		}

		public class Set : CommonResponse
		{
		}

		// managedRoomObjectId: 購入・売却した家具. gold: 所持ゴールド. playerRoomObjects: 持っている家具すべて.
		public class RoomObject : CommonResponse
		{
			public long managedRoomObjectId;
			public long gold;
			public WWWTypes.PlayerRoomObject[] playerRoomObjects;
		}
	}

	public static class RoomRequest
	{
		public static MeigewwwParam Get(RoomRequestTypes.Get param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("room/get", JsonUtility.ToJson(param), callback);
		}

		// 部屋の配置を送る.
		public static MeigewwwParam Set(RoomServerForm.RoomData param, MeigewwwParam.Callback callback)
		{
			// The body is the whole layout built by RoomBuilder.GetRoomData.
			return new MeigewwwParam("room/set", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam ObjectBuy(RoomRequestTypes.RoomObject param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("room/object/buy", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam ObjectSell(RoomRequestTypes.RoomObject param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("room/object/sell", JsonUtility.ToJson(param), callback);
		}
	}

	public static class RoomResponse
	{
		/// <summary>
		/// With the default Ok dialog type, a transport failure shows an error and returns null, so
		/// callers check for null before reading the result.
		/// </summary>
		public static RoomResponseTypes.Get Get(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<RoomResponseTypes.Get>(wwwParam, dialogType, onClose);
		}

		public static RoomResponseTypes.Set Set(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<RoomResponseTypes.Set>(wwwParam, dialogType, onClose);
		}

		public static RoomResponseTypes.RoomObject RoomObject(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<RoomResponseTypes.RoomObject>(wwwParam, dialogType, onClose);
		}
	}
}
