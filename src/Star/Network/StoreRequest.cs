/*
 * Wraps store/purchase: the request body is the JSON of the chosen productId, and the reply parsed
 * by ResponseCommon.Parse carries the common result code plus a player record. Under the default
 * dialog type a transport failure returns null.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class StoreRequestTypes
	{
		public class Purchase
		{
			public string productId;
		}
	}

	public static class StoreResponseTypes
	{
		public class Purchase : CommonResponse
		{
			public WWWTypes.Player player;
		}
	}

	public static class StoreRequest
	{
		public static MeigewwwParam Purchase(StoreRequestTypes.Purchase param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("store/purchase", JsonUtility.ToJson(param), callback);
		}
	}

	public static class StoreResponse
	{
		public static StoreResponseTypes.Purchase Purchase(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<StoreResponseTypes.Purchase>(wwwParam, dialogType, onClose);
		}
	}
}
