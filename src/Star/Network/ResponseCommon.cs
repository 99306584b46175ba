/*
 * Holds the fields every reply shares and the one parse step used by all the response wrappers
 * here. When the param reports no system error, the reply JSON is read into the reply type.
 * Otherwise the failure becomes a CURL_* code and is handled as the chosen dialog type says.
 */
using System;
using Galvitia;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 応答の共通部分. 全ての応答は resultCode を持つ.
	/// </summary>
	public class CommonResponse
	{
		public int resultCode;
		public DateTime serverTime;

		public WWWTypes.ResultCode GetResult()
		{
			return (WWWTypes.ResultCode)resultCode;
		}
	}

	public static class ResponseCommon
	{
		// 通信自体が失敗した時の表示.
		public enum DialogType
		{
			None,		// 表示しない. 失敗は結果コード(CURL_*)で返す.
			Ok,			// エラーを表示し、null を返す.
			Title,		// エラーを表示し、閉じたらタイトルへ戻る. null を返す.
		}

		public static T Parse<T>(MeigewwwParam wwwParam, DialogType dialogType, Action onClose) where T : CommonResponse, new()
		{
			if (!wwwParam.IsSystemError())
			{
				return JsonUtility.FromJson<T>(wwwParam.GetResponseJson());
			}

			// The error text decides the code: text containing "timeout" in any letter case gives
			// CURL_CONNECTION_TIMEOUT, and every other failure gives CURL_CONNETION_ERROR.
			WWWTypes.ResultCode code = wwwParam.GetError().IndexOf("timeout", StringComparison.OrdinalIgnoreCase) >= 0 ? WWWTypes.ResultCode.CURL_CONNECTION_TIMEOUT : WWWTypes.ResultCode.CURL_CONNETION_ERROR;
			switch (dialogType)
			{
				case DialogType.None:
					T response = new T();
					response.resultCode = (int)code;
					return response;
				case DialogType.Ok:
					APIUtility.ShowErrorWindowOk(code.ToMessageString(), onClose);
					break;
				case DialogType.Title:
					// onClose is not used in this case; closing the window returns to the title
					// instead.
					APIUtility.ShowErrorWindowOk(code.ToMessageString(), () => APIUtility.ReturnTitle(true));
					break;
			}
			return null;
		}
	}
}
