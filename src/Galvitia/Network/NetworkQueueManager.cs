/*
 * Sends queued calls to the server one at a time as JSON POSTs. Request adds to a static queue
 * shared by all callers. The component's Update finishes the in-flight request, then starts the
 * next one. The session ID, once set, goes with every later request as a header. s_IsBusy with the
 * queue count tells IsIdle whether anything is queued or in flight.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Galvitia
{
	/// <summary>
	/// 通信キュー. リクエストを1つずつサーバー(ProjDepend.serverURL)へ送り、応答をコールバックで返す.
	/// </summary>
	public class NetworkQueueManager : MonoBehaviour
	{
		public const int TIMEOUT_SEC = 30;

		private static Queue<MeigewwwParam> s_Queue = new Queue<MeigewwwParam>();
		private static string s_SessionID = null;
		private static bool s_IsBusy = false;

		private MeigewwwParam m_Current;
		private UnityWebRequest m_Request;

		public static void Request(MeigewwwParam wwwParam)
		{
			s_Queue.Enqueue(wwwParam);
		}

		// ログインで得たセッション. 以降のリクエストに付ける.
		public static void SetSessionID(string sessionID)
		{
			s_SessionID = sessionID;
		}

		public static bool IsIdle()
		{
			// Idle only when nothing is waiting and no request is in flight.
			return s_Queue.Count == 0 && !s_IsBusy;
		}

		public static void Clear()
		{
			s_Queue.Clear();
			// Clear empties the queue and drops the session, but a request already in flight is
			// left to finish.
			s_SessionID = null;
		}

		private void Update()
		{
			if (m_Request != null)
			{
				if (!m_Request.isDone)
				{
					return;
				}
				// The response text is stored even when an error is set. The error is null only
				// when the result is Success.
				string error = m_Request.result == UnityWebRequest.Result.Success ? null : m_Request.error;
				MeigewwwParam done = m_Current;
				done.SetResponse(m_Request.downloadHandler.text, error);
				m_Request.Dispose();
				m_Request = null;
				m_Current = null;
				// The manager state is reset before the callback, so a callback that calls Request
				// is queued and can start later in this same Update.
				s_IsBusy = false;
				done.DoCallback();
			}

			// Runs after the completion block, so a new request can start in the same frame that
			// the previous one ends.
			if (m_Request == null && s_Queue.Count > 0)
			{
				m_Current = s_Queue.Dequeue();
				s_IsBusy = true;
				m_Request = new UnityWebRequest(ProjDepend.serverURL + m_Current.GetAPI(), "POST");
				m_Request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(m_Current.GetRequestJson()));
				m_Request.downloadHandler = new DownloadHandlerBuffer();
				m_Request.SetRequestHeader("Content-Type", "application/json");
				// Without a session, for example before login or after Clear, the header is left
				// off.
				if (s_SessionID != null)
				{
					m_Request.SetRequestHeader("X-Star-Session", s_SessionID);
				}
				// The UnityWebRequest timeout is in seconds, so requests give up after 30 seconds.
				m_Request.timeout = TIMEOUT_SEC;
				m_Request.SendWebRequest();
			}
		}
	}
}
