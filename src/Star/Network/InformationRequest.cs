/*
 * Request and response types for the information/getall endpoint. The empty request becomes a JSON
 * body in a MeigewwwParam, and the parser hands the finished MeigewwwParam to ResponseCommon.Parse
 * to get the informations array.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class InformationRequestTypes
	{
		public class Getall
		{
		}
	}

	public static class InformationResponseTypes
	{
		public class Getall : CommonResponse
		{
			public WWWTypes.Information[] informations;
		}
	}

	public static class InformationRequest
	{
		public static MeigewwwParam Getall(InformationRequestTypes.Getall param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("information/getall", JsonUtility.ToJson(param), callback);
		}
	}

	public static class InformationResponse
	{
		public static InformationResponseTypes.Getall Getall(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<InformationResponseTypes.Getall>(wwwParam, dialogType, onClose);
		}
	}
}
