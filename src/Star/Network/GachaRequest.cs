/*
 * Request and response types for the gacha endpoints. Each builder turns its request object into
 * JSON with JsonUtility and pairs it with the endpoint path and callback in a MeigewwwParam. Each
 * parser hands the finished MeigewwwParam to ResponseCommon.Parse with the dialog type, which
 * defaults to Ok, and an optional close action. Request classes with no fields still send a body,
 * JsonUtility's empty object. Field names must match the JSON keys, because JsonUtility maps
 * public fields by name.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class GachaRequestTypes
	{
		public class Getall
		{
		}

		public class Draw
		{
			public int gachaId;
			public int drawType;	// GachaDefine.ePlayType
		}

		public class StepDraw
		{
			/// <summary>
			/// A step draw sends only the gacha ID, without the play type that Draw carries.
			/// </summary>
			public int gachaId;
		}

		public class LogGetLatest
		{
		}

		public class Decide
		{
		}
	}

	public static class GachaResponseTypes
	{
		public class Getall : CommonResponse
		{
			/// <summary>
			/// The list call returns normal gachas and step gachas in separate arrays.
			/// </summary>
			public WWWTypes.GachaList[] gachas;
			public WWWTypes.GachaStepList[] gachaSteps;
		}

		// draw と step_draw: 引いたガチャ(どちらか一方)、結果、その後の所持.
		public class Draw : CommonResponse
		{
			public WWWTypes.GachaList gacha;
			public WWWTypes.GachaStepList gachaStep;
			public WWWTypes.GachaResult[] gachaResults;
			public WWWTypes.Player player;
			public WWWTypes.PlayerItemSummary[] itemSummary;
			public WWWTypes.PlayerCharacter[] managedCharacters;
		}

		public class LogGetLatest : CommonResponse
		{
			/// <summary>
			/// A single log entry, not an array.
			/// </summary>
			public WWWTypes.PlayerGachaLog gachaLog;
		}

		public class Decide : CommonResponse
		{
		}
	}

	public static class GachaRequest
	{
		public static MeigewwwParam Getall(GachaRequestTypes.Getall param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("gacha/getall", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam Draw(GachaRequestTypes.Draw param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("gacha/draw", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam StepDraw(GachaRequestTypes.StepDraw param, MeigewwwParam.Callback callback)
		{
			// The reply to this path has no parser of its own; it is decoded with
			// GachaResponse.Draw.
			return new MeigewwwParam("gacha/step_draw", JsonUtility.ToJson(param), callback);
		}

		public static MeigewwwParam LogGetLatest(GachaRequestTypes.LogGetLatest param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("gacha/log/get_latest", JsonUtility.ToJson(param), callback);
		}

		// チュートリアルのガチャ(最新のガチャ履歴)に決める.
		public static MeigewwwParam Decide(GachaRequestTypes.Decide param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("gacha/decide", JsonUtility.ToJson(param), callback);
		}
	}

	public static class GachaResponse
	{
		public static GachaResponseTypes.Getall Getall(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<GachaResponseTypes.Getall>(wwwParam, dialogType, onClose);
		}

		/// <summary>
		/// Used for replies from both gacha/draw and gacha/step_draw.
		/// </summary>
		public static GachaResponseTypes.Draw Draw(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<GachaResponseTypes.Draw>(wwwParam, dialogType, onClose);
		}

		public static GachaResponseTypes.LogGetLatest LogGetLatest(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<GachaResponseTypes.LogGetLatest>(wwwParam, dialogType, onClose);
		}

		public static GachaResponseTypes.Decide Decide(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			// Decide's reply carries only the common response fields.
			return ResponseCommon.Parse<GachaResponseTypes.Decide>(wwwParam, dialogType, onClose);
		}
	}
}
