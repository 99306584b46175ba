using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class RoomRequestTypes
	{
		public class Get
		{
			public long playerId;
		}
	}

	public static class RoomResponseTypes
	{
		public class Get : CommonResponse
		{
			public WWWTypes.PlayerRoom[] playerRooms;
		}
	}

	public static class RoomRequest
	{
		public static MeigewwwParam Get(RoomRequestTypes.Get param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("room/get", JsonUtility.ToJson(param), callback);
		}
	}

	public static class RoomResponse
	{
		public static RoomResponseTypes.Get Get(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Func<RoomResponseTypes.Get>(wwwParam, dialogType, onClose);
		}
	}
}
