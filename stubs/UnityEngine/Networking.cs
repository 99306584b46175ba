// Stand-in for UnityEngine.Networking: UnityWebRequest handed on to HttpClient. The request is sent
// when SendWebRequest is called and its operation is done at the next frame, so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
	public class UploadHandlerRaw
	{
		internal readonly byte[] m_Data;
		public UploadHandlerRaw(byte[] data) { m_Data = data; }
	}

	public class DownloadHandlerBuffer
	{
		internal byte[] m_Data = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(m_Data); } }
		public byte[] data { get { return m_Data; } }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

		private static readonly HttpClient s_Client = new HttpClient();
		private static readonly List<UnityWebRequestAsyncOperation> s_Pending = new List<UnityWebRequestAsyncOperation>();
		private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		static UnityWebRequest()
		{
			Player.FrameStep += () => {
				var done = s_Pending.ToArray();
				s_Pending.Clear();
				foreach (var op in done) { op.webRequest.isDone = true; op.Complete(); }
			};
		}

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		public UploadHandlerRaw uploadHandler { get; set; }
		public DownloadHandlerBuffer downloadHandler { get; set; }
		public Result result { get; private set; }
		public string error { get; private set; }
		public long responseCode { get; private set; }
		public bool isDone { get; private set; }

		public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

		/// <summary>
		/// Unlike Unity, which sends the request in the background, this stub blocks until the
		/// response or timeout arrives, and only isDone and the completed event wait for the next
		/// frame.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var msg = new HttpRequestMessage(new HttpMethod(method), url);
			if (uploadHandler != null) msg.Content = new ByteArrayContent(uploadHandler.m_Data);
			foreach (var h in m_Headers) {
				if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			try {
				// A timeout of 0 falls back to 30 seconds here, whereas in Unity 0 means no
				// timeout.
				using (var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30))) {
					HttpResponseMessage res = s_Client.Send(msg, cts.Token);
					responseCode = (long)res.StatusCode;
					if (downloadHandler != null) downloadHandler.m_Data = res.Content.ReadAsByteArrayAsync().Result;
					result = res.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
					if (!res.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + res.ReasonPhrase;
				}
			} catch (OperationCanceledException) {
				result = Result.ConnectionError;
				error = "Request timeout";
			} catch (HttpRequestException e) {
				result = Result.ConnectionError;
				error = "Cannot connect to destination host: " + e.Message;
			}
			var op = new UnityWebRequestAsyncOperation { webRequest = this };
			s_Pending.Add(op);
			return op;
		}

		public void Dispose() { }
	}
}
