/*
 * Holds one network call: the API name and request JSON given at construction, plus the response,
 * error and done flag. SetResponse fills in the reply. NetworkQueueManager calls SetResponse and
 * then DoCallback, so the callback always sees the result in place.
 */
namespace Galvitia
{
	/// <summary>
	/// 通信1回分のパラメータ. API名と送信JSON、受信JSON、完了時のコールバックを持つ.
	/// </summary>
	public class MeigewwwParam
	{
		public delegate void Callback(MeigewwwParam wwwParam);

		private string m_API;
		private string m_RequestJson;
		private Callback m_Callback;
		private string m_ResponseJson;
		private string m_Error;
		private bool m_IsDone;

		public MeigewwwParam(string api, string requestJson, Callback callback)
		{
			m_API = api;
			m_RequestJson = requestJson;
			m_Callback = callback;
		}

		public string GetAPI() { return m_API; }
		public string GetRequestJson() { return m_RequestJson; }
		public string GetResponseJson() { return m_ResponseJson; }
		public string GetError() { return m_Error; }
		public bool IsDone() { return m_IsDone; }

		// 通信自体の失敗(接続できない・タイムアウト).
		public bool IsSystemError() { return m_Error != null; }

		public void SetResponse(string responseJson, string error)
		{
			m_ResponseJson = responseJson;
			m_Error = error;
			// IsDone turns true only here, once a response or error has been stored.
			m_IsDone = true;
		}

		public void DoCallback()
		{
			// A null callback is allowed; the result is then only readable through the getters.
			if (m_Callback != null)
			{
				m_Callback(this);
			}
		}
	}
}
