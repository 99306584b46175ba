/*
 * Wraps the quest/deletelog call: the body is the JSON of a parameter object with no fields, and
 * the reply is parsed by ResponseCommon.Parse into a type holding only the common result code and
 * server time.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	public static class QuestRequestTypes
	{
		public class Deletelog
		{
		}
	}

	public static class QuestResponseTypes
	{
		public class Deletelog : CommonResponse
		{
		}
	}

	public static class QuestRequest
	{
		public static MeigewwwParam Deletelog(QuestRequestTypes.Deletelog param, MeigewwwParam.Callback callback)
		{
			return new MeigewwwParam("quest/deletelog", JsonUtility.ToJson(param), callback);
		}
	}

	public static class QuestResponse
	{
		public static QuestResponseTypes.Deletelog Deletelog(MeigewwwParam wwwParam, ResponseCommon.DialogType dialogType = ResponseCommon.DialogType.Ok, Action onClose = null)
		{
			return ResponseCommon.Parse<QuestResponseTypes.Deletelog>(wwwParam, dialogType, onClose);
		}
	}
}
