/*
 * Request and response types for the friend/getall endpoint. The builder turns the type selector
 * into JSON with JsonUtility for a MeigewwwParam, and the parser hands the finished MeigewwwParam
 * to ResponseCommon.Parse to get the friends array.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class FriendRequestTypes
	{
		public class Getall
		{
			public int type;	// FriendDefine.eGetAllType
		}
	}

	public static class FriendResponseTypes
	{
		public class Getall : CommonResponse
		{
			public WWWTypes.Friend[] friends;
		}
	}

	public static class FriendRequest
	{
		public static MeigewwwParam Getall(FriendRequestTypes.Getall param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("friend/getall", JsonUtility.ToJson(param), callback);
		}
	}

	public static class FriendResponse
	{
		public static FriendResponseTypes.Getall Getall(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<FriendResponseTypes.Getall>(wwwParam, dialogType, onClose);
		}
	}
}
