/*
 * Request and response types for the adv/add endpoint. ADVRequest.Add turns the request into JSON
 * with Unity's JsonUtility and wraps it with the callback in a MeigewwwParam. ADVResponse.Add
 * parses the finished reply through ResponseCommon, passing on the dialog type and close action.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class ADVRequestTypes
	{
		public class Add
		{
			public string advId;
			public int stepCode;	// チュートリアル中: ADVを見た後の eTutorialSeq (0:無し).
		}
	}

	public static class ADVResponseTypes
	{
		public class Add : CommonResponse
		{
		}
	}

	public static class ADVRequest
	{
		public static MeigewwwParam Add(ADVRequestTypes.Add param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("adv/add", JsonUtility.ToJson(param), callback);
		}
	}

	public static class ADVResponse
	{
		public static ADVResponseTypes.Add Add(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<ADVResponseTypes.Add>(wwwParam, dialogType, onClose);
		}
	}
}
